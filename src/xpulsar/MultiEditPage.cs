/*
 * Builds an editable grid page where each record from the view model gets one grid row, with one
 * column per field and a trailing column for that row's Save link. The view model supplies the
 * controls, the row states and the save logic. The page wires its callbacks into the view model in
 * the constructor, then DrawLayout stacks a title strip, a header grid, the scrolling record grid
 * and a status footer. _gridSubviews mirrors the views placed in each grid row so a row can be
 * cleared, a single cell swapped or the whole row rebuilt. Rows are redrawn when an object view
 * model raises a RefreshFields change, when a read-only row is tapped into edit mode, or after a
 * save; both save paths run inside AcquireLockAsync.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using xpulsar;
using xpulsar.CustomRenderedControls;
using Xamarin.Forms;
using PCLStorage;
using System.ComponentModel;
using Xamarin.Forms.Shapes;
using xpulsar.Util;
using Xamarin.Essentials;
using Salesforce;
using Autofac;
using System.Linq;
using xpulsar.Models;


namespace xpulsar
{
    using AppResources = Resources.AppResources;

    /// <summary>
    /// This class is for enabling direct editing of object lists without
    /// bothering with a column per field.  For each object in the list,
    /// a new row is created.  The columns are field labels and their controls.
    /// Each row has its own 'Save' button, and 'Save all' saves all
    /// records to the server.  There is a 'Done' button at the top to
    /// exit the page.
    /// </summary>
    public class MultiEditPage : LUDetailContentPage, ILockout
    {
        private IMultiEditPageViewModel _viewModel;
        private ScrollView _scroll;
        private Grid _headerGrid;
        private Grid _grid;
        private cLinkButton _btnAddNew;
        /// <summary>
        /// Parallel to _grid: _gridSubviews[row] lists every view placed in that row, field
        /// controls in column order followed by the Save button. Removing or swapping cells goes
        /// through this list, so it must stay in step with _grid.Children.
        /// </summary>
        private List<List<Xamarin.Forms.View>> _gridSubviews;
        /// <summary>
        /// Kept so DrawStatusFieldsLayout can remove the previous footer before adding a rebuilt
        /// one; null when there are no status pairs.
        /// </summary>
        private StackLayout _statusFieldsLayout;

        public MultiEditPage(IMultiEditPageViewModel viewModel) : base(true)
        {
            // The view model gets the page and the popup callbacks before anything is drawn, since
            // building controls and saving can call back into them.
            _viewModel = viewModel;
            _viewModel.ContentPage = this;
            _viewModel.ShowPopupAction = ShowPopup;
            _viewModel.HidePopupAction = HidePopup;
            _viewModel.DisplayModeAction = (s, e) =>
            {
                // The row index is read from the StyleId of the sender's parent. For example, a
                // parent with StyleId "3" that the view model agrees to make editable gets row 3
                // rebuilt. Senders with no parent, or with a blank or non-numeric StyleId, are
                // ignored.
                if (s is Xamarin.Forms.View && ((View)s).Parent != null && !string.IsNullOrWhiteSpace(((View)s).Parent.StyleId))
                {
                    var didParse = int.TryParse(((View)s).Parent.StyleId, out int row);
                    if (didParse && _viewModel.MakeRowEditable(row))
                    {
                        // The handler is synchronous, so the rebuild is started and not awaited.
                        _ = AddRowFields(row);
                    }
                }
            };

            // When the layout isn't ready yet, the handlers are attached later, after a record
            // type has been chosen.
            if (_viewModel.IsLayoutInitialized)
            {
                SetupFieldRefreshAction();
            }
        }

        /// <summary>
        /// Subscribes one RefreshFields handler per object view model in ObjectVMList and registers
        /// the matching unsubscribe with AddDisposable. Rows added later through Add new get their
        /// handler in AddRowFields instead.
        /// </summary>
        public void SetupFieldRefreshAction()
        {
            for (var i = 0; i < _viewModel.ObjectVMList.Count; i ++)
            {
                var vm = _viewModel.ObjectVMList[i];
                // A per-iteration copy of the index, because a lambda capturing the for variable i
                // would see its final value in every handler.
                var row = i;
                PropertyChangedEventHandler vm_PropertyChanged = async (object sender, PropertyChangedEventArgs args) =>
                {
                    if (args.PropertyName == nameof(IObjectDetailPageViewModel.RefreshFields))
                    {
                        await RefreshRowFields(vm.RefreshFields, row);
                    }
                };

                vm.PropertyChanged += vm_PropertyChanged;
                this.AddDisposable(() =>
                {
                    vm.PropertyChanged -= vm_PropertyChanged;
                });
            }
        }

        /// <summary>
        /// Replaces only the cells whose field name appears in fields. The column index is the
        /// field's position in FieldList, and the old view is found through _gridSubviews, so the
        /// row must already have been drawn. The Save button in the last column is left as it is.
        /// </summary>
        public async Task RefreshRowFields(HashSet<string> fields, int row)
        {
            for (var col = 0; col < _viewModel.FieldList.Count; col++)
            {
                if (fields.Contains(_viewModel.FieldList[col]))
                {
                    var refreshedControl = await _viewModel.GetControl(row, col);
                    _grid.Children.Remove(_gridSubviews[row][col]);
                    _grid.Children.Add(refreshedControl, col, row);
                    _gridSubviews[row][col] = refreshedControl;
                }
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Forces landscape every time the page appears; the Done action restores the app's own
            // orientation.
            DeviceOrientationImpl.SetSupportedOrientations(DependencyServices.SupportedOrientation_t.Landscape);
            await DrawLayout(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button, so Done in the toolbar is the way
            // out of the page.
            return true;
        }

        /// <summary>
        /// Runs fire-and-forget from DrawLayout. Whatever the sheet returns, including the Cancel
        /// text, goes to the view model, which decides whether a selection was made. On success the
        /// refresh handlers are attached and the layout is redrawn; otherwise the page is popped.
        /// </summary>
        private async void ShowRecordTypeActionSheet()
        {
            var availableNameList = _viewModel.GetAvailableRecordTypeNames();
            var recordType = await DisplayActionSheet(global::Resources.AppResources.SelectRecordType, global::Resources.AppResources.Cancel, null, availableNameList.ToArray());
            var didSelect = await _viewModel.RecordTypeNameSelected(recordType);
            if (didSelect)
            {
                SetupFieldRefreshAction();
                await DrawLayout();
            } else
            {
                await xpulsar.Navigation.LUNavigation.PopAsync(false);
            }
        }

        protected override View GetTopToolbar()
        {
            // The right toolbar button is Save all and the left one is Done.
            Action rightTappedAction = () =>
            {
                SaveAllButtonPressed();
            };

            Action leftTappedAction = () =>
            {
                _viewModel.CancelAction();
                if (DeviceOrientationImpl.GetSupportedOrientations() != App.SupportedOrientation)
                {
                    DeviceOrientationImpl.SetSupportedOrientations(App.SupportedOrientation);
                }
            };

            TopToolbar topToolbar = new TopToolbar(this, _viewModel.NavTitle, leftTappedAction, new Util.LabelTextFamily(AppResources.Done, Setting.Instance.FontFamilyRegular), rightTappedAction, new Util.LabelTextFamily(AppResources.SaveAll, Setting.Instance.FontFamilyRegular), true);
            return topToolbar;
        }

        /// <summary>
        /// Has three outcomes. When a record type must be chosen first, the sheet is shown. When
        /// the layout is initialized, the header and the scroll grid are built. Otherwise the page
        /// content is replaced by an error box whose OK pops the page, and the method returns
        /// before the title and status strips are added.
        /// </summary>
        protected async override Task DrawLayout(bool startHidden = false)
        {
            await base.DrawLayout(startHidden);
            BackgroundColor = Setting.Instance.MainBackgroundColor;

            if (_viewModel.RecordTypeSelectorRequired())
            {
                ShowRecordTypeActionSheet();
            }
            else if (_viewModel.IsLayoutInitialized)
            {
                _headerGrid = new Grid();
                _headerGrid.RowSpacing = 5;
                _headerGrid.ColumnSpacing = 5;
                _headerGrid.Padding = Cst.PADDING_PAGE;
                // The header uses a single fixed 25-unit row for the column labels.
                _headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });

                var numCols = _viewModel.FieldList.Count;
                for (int i = 0; i < numCols; i++)
                {
                    // These star columns match the grid's field columns one for one, so each label
                    // sits over its field.
                    _headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                // An extra Auto column mirrors the grid's Save column so the star columns keep the
                // same widths as the rows below.
                _headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                for (int i = 0; i < _viewModel.FieldList.Count; i++)
                {
                    var headerText = _viewModel.ColumnHeader(i);
                    var headerLabel = new LULabel { Text = headerText, LineBreakMode = LineBreakMode.TailTruncation, TextColor = Setting.Instance.labelTextColor, FontSize = Setting.Instance.labelFontSize };
                    _headerGrid.Children.Add(headerLabel, i, 0);
                }

                // The text is drawn in the background colour, so it is invisible but still gives
                // the trailing Auto column a width.
                var newCol = new LULabel { Text = AppResources.MultiEditPage_Add_new, TextColor = Setting.Instance.MainBackgroundColor };
                _headerGrid.Children.Add(newCol, _viewModel.FieldList.Count, 0);

                _scroll = new ScrollView()
                {
                    Orientation = ScrollOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Fill,
                    Padding = Cst.PADDING_PAGE,
                    Content = await GetScrollContent()
                };
            }
            else
            {
                log.Error("Multi Edit Layout is not initialized!");
                var view = Util.ErrorUtil.AlertBox(this, AppResources.MultiEditPage_DrawLayout_Layout_Issue, AppResources.MultiEditPage_DrawLayout_There_was_an_issue_displaying_the_layout_for_this_object__Please_send_logs_, AppResources.OK, () => { _ = xpulsar.Navigation.LUNavigation.PopAsync(false); });
                Content = view;
                return;
            }

            // The strips are added in a fixed order: title strip, header, scroll, then the status
            // footer last. The null checks skip parts not built in the record-type branch.
            var fieldsLayout = GetTitleFieldsHeaderView();
            if (fieldsLayout != null)
            {
                MainLayout.Children.Add(fieldsLayout);
            }
            if (_headerGrid != null)
            {
                MainLayout.Children.Add(_headerGrid);
            }
            if (_scroll != null)
            {
                 MainLayout.Children.Add(_scroll);
            }

            DrawStatusFieldsLayout();
        }

        /// <summary>
        /// Called again after saves so the footer shows values from RefreshStatusFields; removing
        /// the old footer first keeps only one on screen.
        /// </summary>
        private void DrawStatusFieldsLayout()
        {
            if (_statusFieldsLayout != null)
            {
                 MainLayout.Children.Remove(_statusFieldsLayout);
            }
            _statusFieldsLayout = GetStatusFieldsFooterView();
            if (_statusFieldsLayout != null)
            {
                MainLayout.Children.Add(_statusFieldsLayout);
            }
        }

        /// <summary>
        /// The title strip is anchored at the top of MainLayout.
        /// </summary>
        private StackLayout GetTitleFieldsHeaderView()
        {
            var pairList = _viewModel.TitleLabelAndValueList;
            var layout = GetRowLayoutForFieldLabelAndValuePairs(pairList, LayoutOptions.Start);
            return layout;
        }

        private StackLayout GetStatusFieldsFooterView()
        {
            // The EndAndExpand option pushes the footer to the bottom of MainLayout.
            var pairList = _viewModel.StatusLabelAndValueList;
            var layout = GetRowLayoutForFieldLabelAndValuePairs(pairList, LayoutOptions.EndAndExpand);
            return layout;
        }

        /// <summary>
        /// Returns null for a null or empty list, so callers must check. Each pair becomes two
        /// labels side by side: for example ("Stage", "Open") shows a right-aligned "Stage:"
        /// followed by a left-aligned "Open".
        /// </summary>
        private StackLayout GetRowLayoutForFieldLabelAndValuePairs(List<KeyValuePair<string, string>> fieldPairList, LayoutOptions rowVerticalOptions)
        {
            StackLayout layout = null;
            if (fieldPairList != null && fieldPairList.Count > 0)
            {
                layout = new StackLayout() { Orientation = StackOrientation.Horizontal, VerticalOptions = rowVerticalOptions, HorizontalOptions = LayoutOptions.FillAndExpand };
                layout.BackgroundColor = Setting.Instance.MainBackgroundColor;
                layout.Padding = new Thickness(5, 10);

                for (int i = 0; i < fieldPairList.Count; i++)
                {
                    var pair = fieldPairList[i];
                    string fieldName = pair.Key;
                    string fieldValue = pair.Value;

                    var fieldNameLabel = new LULabel { HorizontalTextAlignment = TextAlignment.End, Text = fieldName + ":", TextColor = Setting.Instance.labelTextColor, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, FontSize = Setting.Instance.labelFontSize };
                    var fieldValueLabel = new LULabel { HorizontalTextAlignment = TextAlignment.Start, Text = fieldValue, TextColor = Setting.Instance.MainTextColor, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, FontSize = Setting.Instance.labelFontSize };

                    layout.Children.Add(fieldNameLabel);
                    layout.Children.Add(fieldValueLabel);
                }
            }

            return layout;
        }

        private async Task<StackLayout> GetScrollContent()
        {
            var content = new StackLayout();
            content.Padding = new Thickness() { Top = 10 };
            content.Orientation = StackOrientation.Vertical;
            content.Children.Add(new cHorizontalLine());
            // footer is the same StackLayout as content. It holds the separator line and the
            // optional Add new link, and is placed below the grid.
            var footer = content;

            if (_viewModel.ShowAddNewButton)
            {
                _btnAddNew = new cLinkButton() { ParentDisposable = this, Text = AppResources.MultiEditPage_Add_new, HorizontalOptions = LayoutOptions.End };
                // The lambda is stored in a variable so the same delegate can be unsubscribed on
                // disposal.
                EventHandler btnAddNew_Clicked = async (s, e) => { await btnAddNew_Click(); };
                _btnAddNew.Clicked += btnAddNew_Clicked;
                this.AddDisposable(() =>
                {
                    _btnAddNew.Clicked -= btnAddNew_Clicked;
                });
                footer.Children.Add(_btnAddNew);
            }

            var numCols = _viewModel.FieldList.Count;
            var rowsNum = _viewModel.NumberOfRows;
            _grid = new Grid() { RowSpacing = 5, ColumnSpacing = 5 };
            _gridSubviews = new List<List<View>>();
            for (int i = 0; i < rowsNum; i++)
            {
                // The initial rows use star heights; rows added later by btnAddNew_Click use Auto.
                _grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            for (int i = 0; i < numCols; i++)
            {
                _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            //Last column for the save buttons
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            // Rows are built one at a time in ascending order, so each AddRowFields call finds its
            // index equal to _gridSubviews.Count and appends a new slot.
            for (int row = 0; row < rowsNum; row++)
            {
                await AddRowFields(row);
            }

            var stackLayout = new StackLayout();
            stackLayout.Children.Add(_grid);
            stackLayout.Children.Add(footer);
            return stackLayout;
        }

        /// <summary>
        /// Each row's index corresponds to the record's index and is equivalent to their key into
        /// LayoutInstanceList (i.e. including readonly rows).
        /// </summary>
        private async Task AddRowFields(int gridRowIndex)
        {
            // The new-record path asks the view model to append a layout instance, hooks the
            // RefreshFields handler for the new object view model, then calls itself once. For
            // example, with records 0 to 3, Add new passes 4; once AddNewRow has appended, Count
            // is 5 and the recursive call draws row 4. If AddNewRow fails, only an error is
            // logged.
            if (gridRowIndex == _viewModel.LayoutInstanceList.Count) //adding a new row
            {
                if (_viewModel.AddNewRow()) //Adds a new layoutInstance: our data structure to define the grid
                {
                    var odvm = _viewModel.ObjectVMList[gridRowIndex];
                    PropertyChangedEventHandler odvm_PropertyChanged = async (object sender, PropertyChangedEventArgs args) =>
                    {
                        if (args.PropertyName == nameof(IObjectDetailPageViewModel.RefreshFields))
                        {
                            await RefreshRowFields(odvm.RefreshFields, gridRowIndex);
                        }
                    };
                    odvm.PropertyChanged += odvm_PropertyChanged;
                    this.AddDisposable(() =>
                    {
                        odvm.PropertyChanged -= odvm_PropertyChanged;
                    });
                    await AddRowFields(gridRowIndex);
                } else
                {
                    log.Error("MultiEditPage failed to add a row");
                }
            } else
            {
                // First draw of a row appends its slot, and a redraw removes the old views first.
                // A new slot is only appended at index == Count, so rows have to be drawn the
                // first time in ascending order.
                if (gridRowIndex == _gridSubviews.Count)
                {
                    _gridSubviews.Add(new List<Xamarin.Forms.View>());
                }
                else
                {
                    ClearRowFields(gridRowIndex);
                }

                var showSaveButton = _viewModel.ShouldShowSaveButton(gridRowIndex);
                for (var col = 0; col < _viewModel.FieldList.Count; col++)
                {
                    var control = await _viewModel.GetControl(gridRowIndex, col);
                    _grid.Children.Add(control, col, gridRowIndex);
                    _gridSubviews[gridRowIndex].Add(control);
                }
                // A Save button is always placed so the last column stays filled. Index carries
                // the row number to SaveButton_Clicked. When saving isn't allowed the button isn't
                // wired and its text takes the background colour, so it is invisible but keeps its
                // space.
                var saveButton = new cLinkButton() { ParentDisposable = this, Text = AppResources.Save, Index = gridRowIndex, HorizontalOptions = LayoutOptions.End};
                if (showSaveButton)
                {
                    saveButton.Clicked += SaveButton_Clicked;
                    this.AddDisposable(() =>
                    {
                        saveButton.Clicked -= SaveButton_Clicked;
                    });
                } else
                {
                    saveButton.TextColor = Setting.Instance.MainBackgroundColor;
                }
                _grid.Children.Add(saveButton, _viewModel.FieldList.Count, gridRowIndex);
                _gridSubviews[gridRowIndex].Add(saveButton);
            } 
        }

        /// <summary>
        /// The overlay is opaque over the Save column to hide the button and 0.7 opacity over the
        /// field cells, which stay dimly visible during the save.
        /// </summary>
        private BoxView CreateBlockingView(bool isSaveButton)
        {
            var blockingView = new BoxView();
            blockingView.BackgroundColor = Setting.Instance.MainBackgroundColor;
            blockingView.Opacity = isSaveButton ? 1 : 0.7;
            blockingView.HorizontalOptions = LayoutOptions.FillAndExpand;
            blockingView.VerticalOptions = LayoutOptions.FillAndExpand;
            return blockingView;
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            // If validation fails, only an alert is shown. Otherwise the row is covered and the
            // view model saves it. The overlays are removed whatever the result, and only a
            // successful save rebuilds the row and the status footer.
            await this.AcquireLockAsync(async () => 
            {
                var saveButton = ((cLinkButton)sender);

                if (_viewModel.ObjectDidPassValidation(saveButton.Index, out string validationErrorTitle, out string validationErrorMessage))
                {
                    var blockingViewList = new List<Xamarin.Forms.View>();
                    //Block the row we are saving so that we don't allow a parallel saving of the same row
                    for (var col = 0; col < _grid.ColumnDefinitions.Count; col++)
                    {
                        // The last column definition is the Save column, because the field columns
                        // fill indexes 0 to FieldList.Count - 1.
                        var isSaveButton = col == _grid.ColumnDefinitions.Count - 1;
                        var blockingView = CreateBlockingView(isSaveButton);
                        _grid.Children.Add(blockingView, col, saveButton.Index);
                        blockingViewList.Add(blockingView);
                        if (isSaveButton)
                        {
                            var activityIndicator = new ActivityIndicator();
                            activityIndicator.IsVisible = true;
                            activityIndicator.IsRunning = true;
                            // The spinner shares the Save cell with the opaque overlay and is kept
                            // in blockingViewList so it is removed along with the overlays.
                            _grid.Children.Add(activityIndicator, col, saveButton.Index);
                            blockingViewList.Add(activityIndicator);
                        }
                    }

                    var didSaveRecord = await _viewModel.SaveButtonPressed(saveButton.Index);

                    foreach (var view in blockingViewList)
                    {
                        _grid.Children.Remove(view);
                    }

                    if (didSaveRecord)
                    {
                        //refresh row layout
                        await AddRowFields(saveButton.Index);

                        _viewModel.RefreshStatusFields();
                        DrawStatusFieldsLayout();
                    }
                } else
                {
                    await Util.ErrorUtil.ShowAlert(validationErrorTitle, validationErrorMessage, null, "", null);

                }
            });
        }

        private async void SaveAllButtonPressed()
        {
            // The view model gets the popup and AddRowFields so it can report progress and redraw
            // rows it saves. The status footer is refreshed even when some records failed, after
            // the alert has been shown.
            await this.AcquireLockAsync(async () =>
            {
                await ActivityPopup.Show(AppResources.AttachmentDialog_Save_Saving___);
                var didSaveAll = await _viewModel.SaveAllButtonPressed(ActivityPopup, AddRowFields);

                await ActivityPopup.Hide();

                if (!didSaveAll)
                {
                    await Util.ErrorUtil.ShowAlert(AppResources.MultiEditPage_SaveAllButtonPressed_Not_All_Records_Saved, AppResources.MultiEditPage_SaveAllButtonPressed_not_all_records_saved_message, null, "", null);
                }

                _viewModel.RefreshStatusFields();
                DrawStatusFieldsLayout();
            });
        }

        /// <summary>
        /// Does nothing for a row never drawn. A drawn row's slot is emptied rather than removed,
        /// so the indexes of later rows in _gridSubviews don't shift.
        /// </summary>
        private void ClearRowFields(int gridRowIndex)
        {
            if (gridRowIndex < _gridSubviews.Count)
            {
                foreach (var subview in _gridSubviews[gridRowIndex])
                {
                    _grid.Children.Remove(subview);
                }
                _gridSubviews[gridRowIndex].Clear();
            }
        }

        /// <summary>
        /// Adds an Auto-height grid row and passes its index, RowDefinitions.Count - 1, to
        /// AddRowFields, which treats it as a new record only when it equals
        /// LayoutInstanceList.Count. The scroll then moves to the Add new link below the grid so
        /// the new row comes into view.
        /// </summary>
        async Task btnAddNew_Click()
        {
            var newRow = new RowDefinition() { Height = GridLength.Auto };
            _grid.RowDefinitions.Add(newRow);

            await AddRowFields(_grid.RowDefinitions.Count - 1);
            await this._scroll.ScrollToAsync(_btnAddNew, ScrollToPosition.End, true);
        }
    }
}
