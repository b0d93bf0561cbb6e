/*
 * A Xamarin.Forms page that shows a view model's rows in a list, with a toolbar, an optional
 * search bar and an optional header row. DrawLayout runs on each appearance and each coalesced
 * size change. It adds the toolbar, the search bar, the header (only for ObjectListPage on
 * tablet-like devices) and the lazily created MainListView to MainLayout. Cells come from a
 * DataTemplate bound to PresentingDataSource. A tap toggles selection in multi-select mode and
 * then calls OnSelection. The alt action, given only to cells of deleteable objects, asks for
 * confirmation, deletes through a detail page view model and removes the row. Search bar events
 * forward text to the view model's SearchButtonPressed and ClearSearchIfNecessary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using AlphaChiTech.Virtualization;
using Autofac;
using Garnovia;
using Xamarin.Forms;

using Resources;



using xpulsar.Util;
using xpulsar.UIHelpers;

namespace xpulsar
{
    public class ListPage : LUContentPage
    {
        /// <summary>
        /// Set from the constructor. When false, DrawLayout builds a TopToolbar from the
        /// _topBarLeft/Right actions and titles instead of the standard navigation toolbar.
        /// </summary>
        private bool _hasNavigationBar;

        protected ContentView HeaderView { get; set; }
        protected Layout HeaderLayout { get; set; }
        /// <summary>
        /// Besides the toolbar button, this is what OnBackButtonPressed runs when it is set.
        /// </summary>
        protected Action _topBarLeftAction;
        protected String _topBarLeftActionTitle;
        protected Action _topBarRightAction;
        protected String _topBarRightActionTitle;

        protected IListPageViewModel _viewModel;

        protected LUSearchBar _searchBar;
        protected StackLayout _searchBarLayout;
        protected bool _initialized = false;

        protected bool _hasSearchBar;

        /// <summary>
        /// Only used when there is no navigation bar: the custom toolbar is put in edit mode with
        /// overridden colors.
        /// </summary>
        protected bool _overrideToEditStyle = false;
        
        /// <summary>
        /// Flipped on every read of NextCellShouldBeLighter, so cells alternate background colors
        /// in the order the template creates them.
        /// </summary>
        protected bool _nextCellShouldBeLighter = false;
        private bool NextCellShouldBeLighter
        {
            get
            {
                // Reading has a side effect: it flips before returning. Starting from false, the
                // first cell gets true (even-row color), the second false, and so on.
                _nextCellShouldBeLighter = !_nextCellShouldBeLighter;
                return _nextCellShouldBeLighter;
            }
        }

        public bool HasSearchBar
        {
            get => _hasSearchBar;
            set => _hasSearchBar = value;
        }

        private ListView _mainListView = null;
        /// <summary>
        /// Created on first read through CreateMainListView. Uneven rows and RowHeight are then
        /// forced, so subclass overrides get them too. Assigning a value tears down the current
        /// list first.
        /// </summary>
        protected ListView MainListView
        {
            get
            {
                if (_mainListView == null)
                {
                    _mainListView = CreateMainListView();
                    _mainListView.HasUnevenRows = true;
                    _mainListView.RowHeight = -1;
                }
                return _mainListView;
            }
            set
            {
                DestroyMainListView();
                _mainListView = value;
            }
        }

        /// <summary>
        /// Clears ItemsSource, the template and the ItemsSource binding before dropping the
        /// reference. The next read of MainListView then builds a fresh list.
        /// </summary>
        protected void DestroyMainListView()
        {
            if (_mainListView != null)
            {
                _mainListView.ItemsSource = null;
                _mainListView.ItemTemplate = null;
                _mainListView.RemoveBinding(ItemsView<Cell>.ItemsSourceProperty);
            }
            _mainListView = null;
        }

        public bool IsAltActionEnabled { get; set; }

        /// <summary>
        /// The base is told not to show its toolbar because DrawLayout adds one itself.
        /// </summary>
        public ListPage(IListPageViewModel viewModel, bool showNavigationBar = true)
             : base(showTopToolbar: false)
        {
            _viewModel = viewModel;
            ((LUDisposable)this).AddDisposable(this._viewModel);
            // The list view and the search bar bind against this view model.
            this.BindingContext = viewModel;

            Title = _viewModel.ContextNavTitle;
            _hasNavigationBar = showNavigationBar;
            // The search bar is on by default; HasSearchBar or a subclass can turn it off before
            // DrawLayout runs.
            _hasSearchBar = true;
        }

        /// <summary>
        /// The binding context is cleared before the list is torn down, then the base disposal
        /// runs.
        /// </summary>
        public override void ManagedDispose()
        {
            BindingContext = null;
            DestroyMainListView();
            base.ManagedDispose();
        }

        /// <summary>
        /// Children are added in order: toolbar, search bar, optional header, then the list.
        /// </summary>
        protected override async Task DrawLayout()
        {
            await base.DrawLayout();
            this.MainLayout.BackgroundColor = Setting.Instance.MainBackgroundColor;
            if (!this._hasNavigationBar)
            {
                var leftLabelData = new LabelTextFamily(_topBarLeftActionTitle, Setting.Instance.FontFamilyRegular);
                var rightLabelData = new LabelTextFamily(_topBarRightActionTitle, Setting.Instance.FontFamilyRegular);
                var toolbar = new TopToolbar(this, _viewModel.ContextNavTitle, _topBarLeftAction, leftLabelData, _topBarRightAction, rightLabelData, showConnStatus: false);
                if (_overrideToEditStyle)
                {
                   toolbar.IsInEditMode = true;
                   toolbar.OverrideToolBarColorScheme(Setting.Instance.MainBackgroundColor, Setting.Instance.PulsarBlueColor);
                }
                MainLayout.Children.Add(toolbar);
            }
            else
            {
                MainLayout.Children.Add(this.GetStandardNavigationToolbar(this, _viewModel.ContextNavTitle ));
            }

            if (this._hasSearchBar)
            {
                // The search bar is created once and reused across redraws, keeping its text and
                // handlers. Its wrapping StackLayout is rebuilt on every draw.
                if (this._searchBar == null)
                    this._searchBar = CreateSearchBar();

                this._searchBarLayout = new StackLayout();
                this._searchBarLayout.Children.Add(this._searchBar);
                this._searchBarLayout.Orientation = StackOrientation.Vertical;
                this._searchBarLayout.BackgroundColor = Setting.Instance.MainBackgroundColor;
                MainLayout.Children.Add(this._searchBarLayout);
            }
            // The header is added only when all four hold: the page is an ObjectListPage, the
            // device is tablet-like, ListLabels is non-null and shouldAddHeaderRow returns true.
            if (this is ObjectListPage && App.isTabletish() && _viewModel.ListLabels != null && shouldAddHeaderRow())
            {
                HeaderView = new ContentView
                {
                    Padding = new Thickness(0),
                    Content = GetHeaderLayout()
                };
                MainLayout.Children.Add(HeaderView);
            }

            MainLayout.Children.Add(MainListView);
        }

        /// <summary>
        /// Hook for subclasses to hide the header row; by default it is shown.
        /// </summary>
        protected virtual bool shouldAddHeaderRow()
        {
            return true;
        }
        /// <summary>
        /// Swaps the list for a freshly created one at the same position in MainLayout. If no list
        /// existed, the read here creates one that is not yet in MainLayout, so the index is -1 and
        /// nothing is swapped.
        /// </summary>
        protected void RecreateMainListView()
        {
            int mainListIndex = MainLayout.Children.IndexOf(this.MainListView);
            if (mainListIndex != -1)
            {
                MainLayout.Children.Remove(this.MainListView);
                DestroyMainListView();
                // After DestroyMainListView, this read of MainListView builds the new list that is
                // inserted at the old index.
                MainLayout.Children.Insert(mainListIndex, this.MainListView);
            }

            // ObjectListPage also adds its online search option after the rebuild.
            if (this is ObjectListPage)
            {
                ObjectListPage me = this as ObjectListPage;
                me.AddOnlineSearchOptionIfEnabled();
            }
        }

        /// <summary>
        /// Redraws after a size change so the header and new cells use the current PageWidth.
        /// </summary>
        public override async Task OnSizeAllocatedCoalesced(int width, int height)
        {
            await base.OnSizeAllocatedCoalesced(width, height);
            await DrawLayout();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs after the base OnAppearing; the method is async void, so callers do not wait
            // for the drawing.
            await DrawLayout();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The selection is cleared on leaving, but the list itself is kept.
            if (_mainListView != null)
            {
                _mainListView.SelectedItem = null;
            }
        }

        /// <summary>
        /// Builds one header label per ListLabels entry, paired with ListFields at the same index,
        /// in a bordered row spanning PageWidth.
        /// </summary>
        protected virtual Layout GetHeaderLayout()
        {
            var labelDataRow = new List<LabelData>();
            for (var i = 0; i < _viewModel.ListLabels.Count; i++)
            {
                labelDataRow.Add(new LabelData(_viewModel.ListFields[i], this._viewModel.ListLabels[i], isReferenceLink: false));
            }
            var headerLayout = ViewUtil.EvenlySpacedLabelGridRow(this, null, labelDataRow, width: this.PageWidth, hasBorders: true, isHeader: true);
            headerLayout.Padding = new Thickness(8, 20, 8, 5);
            return headerLayout;
        }

        /// <summary>
        /// Creates the list bound to the view model. Each cell gets the field names, labels,
        /// selection set, multi-select flag, page width and the next alternating background when it
        /// is created.
        /// </summary>
        protected virtual ListView CreateMainListView()
        {
            var listView = new LUListView
            {
                HasUnevenRows = true,
                SeparatorColor = Setting.Instance.labelTextColor,
                SeparatorVisibility = SeparatorVisibility.None,
                AutomationId = $"ListView_Main_{_viewModel?.ObjectInfo?.ObjectType}",
                BindingContext = _viewModel
            };

            listView.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new ObjectListCell(this)
                {
                    objectInfo = this._viewModel.ObjectInfo,
                    fieldNames = this._viewModel.ListFields,
                    fieldLabels = this._viewModel.ListLabels,
                    selectedItems = this._viewModel.SelectedItems,
                    IsMultiSelect = this._viewModel.IsMultiSelect,
                    _listViewWidth = this.PageWidth,
                    BackgroundColor = this.NextCellShouldBeLighter ? PulsarStyle.ListViewCellEvenRowBackgroundColor : PulsarStyle.ListViewCellOddRowBackgroundColor,
                    ShouldGetLayout = _viewModel.CellNeedsPageLayout,
                };
                // Each cell gets its own tap action, tied to this list and this cell.
                cell.TapAction = this.TapActionForCell(listView, cell);

                // The delete (alt) action is attached only when the object type is deleteable.
                if (_viewModel.ObjectInfo.isDeleteable())
                {
                    cell.AltAction = this.AltActionForCell(listView, cell);
                }

                return cell;
            });

            // ItemsSource is bound by name to PresentingDataSource on the BindingContext, which is
            // _viewModel.
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(IListPageViewModel.PresentingDataSource));

            return listView;
        }

        /// <summary>
        /// The cell's BindingContext is expected to be the row dictionary. In multi-select mode the
        /// row is toggled in SelectedItems. In both modes OnSelection then receives the row.
        /// </summary>
        protected virtual Action TapActionForCell(ListView listView, LUViewCell cell)
        {
            Action someAction = () =>
            {
                IDictionary<string, string> objectDataDict = cell.BindingContext as IDictionary<string, string>;
                ErrorUtil.LUAssert(objectDataDict != null, "Assertion failure");

                if (this._viewModel.IsMultiSelect)
                {
                    if (this._viewModel.SelectedItems.Contains(objectDataDict))
                    {
                        this._viewModel.SelectedItems.Remove(objectDataDict);
                    }
                    else
                    {
                        this._viewModel.SelectedItems.Add(objectDataDict);
                    }
                }

                SelectedItemChangedEventArgs e = new SelectedItemChangedEventArgs(objectDataDict);
                this.OnSelection(listView, e);
            };
            return someAction;
        }
        /// <summary>
        /// Clears the list selection, then runs deleteCell through AcquireLockAsync.
        /// </summary>
        private Action AltActionForCell(LUListView listView, LUViewCell cell)
        {
                Action someAction = async () =>
                {
                    listView.SelectedItem = null;
                    await this.AcquireLockAsync(async () => { await deleteCell(cell); });
                };
                return someAction;
            }

        /// <summary>
        /// Asks for confirmation first. A null or empty "Id" shows an alert and stops. Otherwise a
        /// detail view model is looked up for the Id. The row is removed from ListDataSource only
        /// if that model exists and DeleteButtonPressedAsync returns true; any other outcome shows
        /// the same alert.
        /// </summary>
        private async Task deleteCell(LUViewCell cell)
        {
            IDictionary<string, string> objectDataDict = cell.BindingContext as IDictionary<string, string>;
            
            ErrorUtil.LUAssert(objectDataDict != null, "Assertion failure");
            
            // SS: This could use deleteAPI - good for testing... but as wirtten cannot support offline record deletion
            if (await ErrorUtil.ShowConfirmAsync(AppResources.Delete, AppResources.AreYouSureDelete))
            {
                var errors = new ErrorContainer();
                string objectId = objectDataDict["Id"];
                if (objectId == null || objectId.Length == 0)
                {
                    await ErrorUtil.ShowAlertAsync(AppResources.Delete, AppResources.ListPage_deleteCell_Something_went_wrong__Deletion_was_cancelled_);
                    return;
                }
                IObjectDetailPageViewModel objectModel = await modelForObjectId(objectId);
                if (objectModel != null && await objectModel.DeleteButtonPressedAsync())
                {
                    this._viewModel.ListDataSource.Remove(objectDataDict);
                    log.Info("Record Deleted (" + objectId + ")");
                }
                else
                {
                    await ErrorUtil.ShowAlertAsync(AppResources.Delete, AppResources.ListPage_deleteCell_Something_went_wrong__Deletion_was_cancelled_);
                }
            }
        }

        /// <summary>
        /// Finds the object type from the Id and builds a display-mode split page view model for
        /// it, returning its DetailPVM. Returns null when the type cannot be resolved, which
        /// deleteCell treats as a failed deletion.
        /// </summary>
        private async Task<IObjectDetailPageViewModel> modelForObjectId(string objId)
        {
            if (SFObjectInfo.GetSFObjectInfoForId(objId, out SFObjectInfo info))
            {
                ObjectSplitPageViewModel pageModel = await ObjectSplitPageViewModel.Factory(objectType: info.ObjectType, objectId: objId, layoutMode: SFLayoutMode.LayoutModeDisplay);
                return pageModel.DetailPVM;
            }
            return null;
        }

        /// <summary>
        /// Starts with the view model's InitialSearchText. The three handlers are detached again
        /// through AddDisposable. For an ObjectListPageViewModel, Text is also bound two-way to
        /// SearchText.
        /// </summary>
        private LUSearchBar CreateSearchBar()
        {
            LUSearchBar searchBar = new LUSearchBar
            {
                Placeholder = AppResources.SearchRecords,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                AndroidFrameBackgroundColor = Setting.Instance.MainBackgroundColor,
                AndroidMagnifyingGlassColor = Setting.Instance.PulsarBlueColor,
                FontFamily = PulsarStyle.MainTextFontFamily,
                TextColor = PulsarStyle.MainTextColor,
                Text = this._viewModel.InitialSearchText,
                AutomationId = "SearchBar_Page"
            };

            searchBar.SearchButtonPressed += this.SearchBar_SearchButtonPressed;
            searchBar.Unfocused += this.SearchBar_Unfocused;
            searchBar.SuggestionSelected += this.SearchBar_SuggestionSelected;
            
            this.AddDisposable(() =>
            {
                searchBar.SearchButtonPressed -= this.SearchBar_SearchButtonPressed;
                searchBar.Unfocused -= this.SearchBar_Unfocused;
                searchBar.SuggestionSelected -= this.SearchBar_SuggestionSelected;
            });

            if (this._viewModel is ObjectListPageViewModel)
            {
                searchBar.BindingContext = (ObjectListPageViewModel)this._viewModel;
                ObjectListPageViewModel me = (ObjectListPageViewModel)this._viewModel;
                searchBar.SetBinding(SearchBar.TextProperty, nameof(ObjectListPageViewModel.SearchText), BindingMode.TwoWay);
            }
            return searchBar;
        }

        /// <summary>
        /// A chosen suggestion runs as a search, with null becoming "".
        /// </summary>
        private void SearchBar_SuggestionSelected(object sender, SuggestionSelectedEventArgs e)
        {
            string searchText = e.SuggestionText ?? "";
            this._viewModel.SearchButtonPressed(searchText);
        }

        /// <summary>
        /// Clears the search only when the bar loses focus with text that is empty after trimming.
        /// For example, "  " clears, "abc" keeps the results, and null does nothing.
        /// </summary>
        protected void SearchBar_Unfocused(object sender, FocusEventArgs e)
        {
            LUSearchBar searchBar = (LUSearchBar)sender;
            string endingText = searchBar.Text;
            if (endingText == null)
                return;

            endingText = endingText.Trim();
            if (endingText.Length == 0)
            {
                this._viewModel.ClearSearchIfNecessary();
            }
        }

        /// <summary>
        /// Null text is sent as "".
        /// </summary>
        protected void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            LUSearchBar search = (LUSearchBar)sender;
            string searchText = search.Text ?? "";
            this._viewModel.SearchButtonPressed(searchText);
        }

        /// <summary>
        /// Puts the text in the bar and follows the same path as pressing its search button. Does
        /// nothing when the page has no search bar.
        /// </summary>
        protected void SearchForString(string searchText)
        {
            if (!_hasSearchBar)
                return;

            _searchBar.Text = searchText;
            SearchBar_SearchButtonPressed(_searchBar, null);
        }

        /// <summary>
        /// Hook for subclasses; the tap action calls it after any selection toggle.
        /// </summary>
        protected virtual void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
        }

        protected virtual void OnTapped(object sender, ItemTappedEventArgs e)
        {
        }

        /// <summary>
        /// When a left toolbar action is set, the hardware back button runs it and consumes the
        /// press; otherwise the default back handling applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ErrorUtil.LUAssert(this.WaitForBackButton == false, "If this fires, we should rethink this...");

            if (_topBarLeftAction != null)
            {
                _topBarLeftAction();
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
