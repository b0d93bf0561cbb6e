/*
 * Builds and runs a list page for one object type. After the base layout is drawn, it adds a
 * list-view picker with a pin button, a row of filter buttons, a record count label, a bottom
 * toolbar, online-search header and footer, and a centred loading indicator, all bound to the view
 * model. Picker changes go through ListViewPicker_SelectedIndexChanged into
 * UpdateSelectedListView, which asks the view model to load the chosen list view and resets the
 * picker if the load fails. The pinned list view is stored per object type in Setting and matched
 * by the id half of ListViewNameIds, read with picker indexes. Events from the view model for
 * empty searches, offline online-search attempts and data source changes are answered with a
 * search-all prompt, a connectivity message or a collection swap on the list view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using xpulsar.UIHelpers;
using xpulsar.XAMLControls;
using xpulsar.Navigation;
using xpulsar.Util;
using System.Threading.Tasks;
using Garnovia;
using xpulsar.CustomRenderedControls;
using xpulsar.Views.Controls;
using xpulsar.Services;

namespace xpulsar
{
    /// <summary>
    /// List page whose layout, list-view choice and toolbar all depend on the
    /// IObjectListPageViewModel passed to the constructor.
    /// </summary>
    public class ObjectListPage : ListPage
    {
        /// <summary>
        /// Created only when list views are enabled and the view model returns a list, and null
        /// otherwise, so some callers check it for null before use.
        /// </summary>
        private Picker _listViewPicker;
        /// <summary>
        /// Built only when there is more than one list view; UpdatePin returns early while it is
        /// null.
        /// </summary>
        private Button _pinListButton;
        /// <summary>
        /// Display names of the list views from GetListViewList; a name's position in this list is
        /// its picker index.
        /// </summary>
        private List<string> _listViewList;

        /// properties and fields to help handle the layout refresh when orientation changes
        private int _drawLayoutCount;
        /// <summary>
        /// The constructor sets this to true; DrawLayout adds the filter button row only while it
        /// is true, so it must be changed before the layout is drawn.
        /// </summary>
        public bool _shouldShowFilterList;

        // Record count text
        private LULabel _recordCountLabel;
        /// <summary>
        /// Set when the user accepts searching all records after an empty search;
        /// UpdateSelectedListView then keeps the search text instead of clearing it, and resets the
        /// flag on every call.
        /// </summary>
        private bool _searchOnPickListChange;

        /// <summary>
        /// Rebuilt on every full DrawLayout pass and filled through the virtual
        /// AddBottomToolbarItems.
        /// </summary>
        protected StackLayout _bottomToolbar;

        /// <summary>
        /// Created by AddLoadingIndicator and bound to IsLoading, so it shows and spins only while
        /// the view model is loading.
        /// </summary>
        protected LUActivityIndicator LoadingIndicator { get; set; }

        // Maintain pointer to the record count label so we can update it
        private LULabel RecordCountLabel
        {
            get
            {
                // Creates the label on first read. DrawLayout assigns a fresh label just before
                // reading this property, so each layout pass adds a new label to the search bar.
                if (null == _recordCountLabel)
                {
                    _recordCountLabel = CreateRecordCountLabel();
                }
                return _recordCountLabel;
            }
        }
        /// <summary>
        /// Typed view of the view model that was passed to the constructor and is held by the base
        /// page as _viewModel.
        /// </summary>
        public IObjectListPageViewModel ViewModel => (IObjectListPageViewModel)_viewModel;
        /// <summary>
        /// When zero or more, this index is loaded instead of SelectedListViewIndex, but only on
        /// the DrawLayout paths that build no picker; -1 means unset.
        /// </summary>
        public int DefaultIndex { get; set; } = -1;

        public ObjectListPage(IObjectListPageViewModel viewModel, bool showNavigationBar = true) : base(viewModel, showNavigationBar)
        {
            _shouldShowFilterList = true;

            // On Android the starting orientation is worked out from the page's height and width;
            // every other platform starts as portrait.
            if (Device.RuntimePlatform.ToLowerInvariant() == "android")
            {
                viewModel.IsInPortrait = this.PageHeight > PageWidth;
            }
            else
            {
                viewModel.IsInPortrait = true;
            }
            
          
            // The view model uses these events to report empty searches, offline online-search
            // attempts and data source changes.
            viewModel.OnSearchReturnedNoResults += ViewModelOnOnSearchReturnedNoResults;
            viewModel.NoNetworkConnectivityHandler += TryingToUseOnlineSearchWhenOffline;
            viewModel.DataSourceChangeHandler += ViewModelChangedDataSource;
            
            // Keeps IsInPortrait in step with rotation events; the pin button's visibility is
            // bound to a property of that name.
            OnOrientationChanged += (s, e) => viewModel.IsInPortrait = e.CurrentOrientation == OrientationEnum.Portrait;
        }

        /// <summary>
        /// Asks whether to search all records after an empty search, with e as the query text in
        /// the message. On yes it switches to the default list view and keeps the search: setting
        /// the picker index raises SelectedIndexChanged, which reaches UpdateSelectedListView, and
        /// when there is no picker that method is called directly.
        /// </summary>
        private async void ViewModelOnOnSearchReturnedNoResults(object sender, string e)
        {
            var didConfirm = await DisplayAlert(string.Format(global::Resources.AppResources.NoResultsForQuery, e), global::Resources.AppResources.CalendarSearch__search_Search + " " + global::Resources.AppResources.All + "?", global::Resources.AppResources.Yes, global::Resources.AppResources.No);

            if (didConfirm)
            {
                // Must be set before the index changes so that UpdateSelectedListView keeps the
                // search text.
                _searchOnPickListChange = true;

                var selectedIndex = this.ViewModel.DefaultListViewIndex;
                if (this._listViewPicker != null)
                {
                    _listViewPicker.SelectedIndex = selectedIndex;
                }
                else
                {
                    UpdateSelectedListView(selectedIndex);
                }
            }
        }

        /// <summary>
        /// The connectivity message is shown on the main thread, whichever thread raises the event.
        /// </summary>
        private void TryingToUseOnlineSearchWhenOffline(object sender, EventArgs e) => Device.BeginInvokeOnMainThread(() => ErrorUtil.ShowNoConnectivityMessage());

        private void ViewModelChangedDataSource(object sender, EventArgs e)
        {
            // Only an LUListView can swap its collection; a list view of any other type is left as
            // it is.
            var lv = this.MainListView as LUListView;
            if (null == lv)
            {
                return;
            }

            lv.ChangeCollection();
        }

        /// <summary>
        /// Builds the page below the base layout in a fixed order: picker row at index 1 of
        /// MainLayout, filter row after the search bar or picker row, record count label in the
        /// search bar, bottom toolbar at the end, online search header and footer, then the loading
        /// indicator on top. When the object type has no ObjectInfo it replaces the content with an
        /// alert box and stops.
        /// </summary>
        protected override async System.Threading.Tasks.Task DrawLayout()
        {
            await base.DrawLayout();

            // The counter goes up on every call, so the first call draws only the base layout and
            // the full layout is built from the second call on.
            if (_drawLayoutCount++ == 0)
                return;

            MainLayout.Spacing = 0;
            if(this.ViewModel.ObjectInfo == null)
            {
                log.Error("SObject is not synced!");
                this.Content = ErrorUtil.AlertBox(this, global::Resources.AppResources.ObjectListPage_DrawLayout_Not_Synced, global::Resources.AppResources.ObjectListPage_DrawLayout_This_object_type_is_not_synced__Please_contact_your_admin_, global::Resources.AppResources.OK, () =>
                {
                    // The navigation task is discarded; the alert's only button leaves the page.
                    _ = LUNavigation.PopAsync();
                });
                return;
            }

            ////List picker / Pinned list
            Grid listPickerLayout = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = {
                    new ColumnDefinition{Width=GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto},
                    new ColumnDefinition{Width=GridLength.Star },
                },
                HeightRequest = 10,
            };

            // When list views are disabled, or GetListViewList returns null, no picker is built
            // and a list view index is loaded directly below.
            if (this.ViewModel.ListViewsEnabled)
            {
                this._listViewList = this.ViewModel.GetListViewList();

                if (this._listViewList != null)
                {
                    // Grows the row from 10 to 120 to make room for the picker.
                    listPickerLayout.HeightRequest = 120;

                    this._listViewPicker = this.CreateListViewPicker();

                    // See if there is a pinned filter already
                    bool found_pinned = this.FindPinned();

                    // A pinned list view takes priority; otherwise the index is chosen from the
                    // view model's settings.
                    if (!found_pinned)
                    {
                        // Not Pinned, select combination may still be specified above.
                        int idx = -1;
                        // The default list view is used when the view model asks for it and gives
                        // no initial list view id, or when the selected index is 0 and there are
                        // no recent records; in all other cases the view model's selected index is
                        // used.
                        if ((this.ViewModel.ShowDefaultListView && string.IsNullOrEmpty(this.ViewModel.InitialListviewId)) ||
                            (this.ViewModel.SelectedListViewIndex == 0 && !this.ViewModel.HasRecentRecords()))
                        {
                            // Some mobile SObjects have an def listview for the long scroll current records and we
                            // have a recents combo with a zero count
                            idx = this.ViewModel.DefaultListViewIndex;
                        }
                        else
                        {
                            idx = this.ViewModel.SelectedListViewIndex;
                        }
                        // A negative index falls back to the first entry when there is one; with
                        // an empty list it stays negative.
                        if (idx <= -1 && this._listViewList.Count > 0) idx = 0;
                        // If the chosen index is the recent list view and that view has no
                        // records, the next entry is used instead. For example, with
                        // RecentListViewIndex 0 and no recent records, idx 0 becomes 1.
                        if (this.SetToAnEmptyRecentListView(idx))
                        {
                            idx += 1;
                        }

                        // The index is assigned only when it differs, because setting it raises
                        // SelectedIndexChanged and starts a load.
                        if (this._listViewPicker.SelectedIndex != idx) this._listViewPicker.SelectedIndex = idx;
                    }

                    // With only one list view there is nothing to choose between, so no pin button
                    // is built.
                    if (this._listViewList.Count > 1)
                    {
                        this._pinListButton = new Button()
                        {
                            Command = new Command(PinListCommand),
                            BackgroundColor = Color.White,
                            CornerRadius = 3,
                            BorderColor = Color.Gray,
                            BorderWidth = 1,
                            WidthRequest = 46,
                            HeightRequest = 46,
                            VerticalOptions = LayoutOptions.Center,
                            AutomationId = "ListView_IsPinned"
                        };
                        StackLayout pinnedLayout = new StackLayout
                        {
                            Spacing = 20,
                            Orientation = StackOrientation.Horizontal,
                            Children =
                    {
                        this._listViewPicker,
                        this._pinListButton
                    },
                            VerticalOptions = LayoutOptions.Center,
                        };
                        // The pin button's visibility is bound by name to IsInPortrait.
                        this._pinListButton.SetBinding(IsVisibleProperty, nameof(ViewModel.IsInPortrait));
                        listPickerLayout.Children.Add(pinnedLayout);
                        Grid.SetRow(pinnedLayout, 0);
                        // Column 1 is the Auto-width column between two star columns, so the
                        // picker and pin button sit centred.
                        Grid.SetColumn(pinnedLayout, 1);

                        // Sets the pin icon for the picker's current selection.
                        UpdatePin();
                    }
                }

                else
                {
                    // No picker exists on this path, so nothing else triggers a load; DefaultIndex
                    // overrides the view model's selection when it is set.
                    if (DefaultIndex >= 0)
                        await this.ViewModel.LoadListViewIndex(DefaultIndex, null);
                    else
                    {
                        await this.ViewModel.LoadListViewIndex(this.ViewModel.SelectedListViewIndex, null);
                    }
                }
            }
            else
            {
                if (DefaultIndex >= 0)
                    await this.ViewModel.LoadListViewIndex(DefaultIndex, null);
                else
                {
                    await this.ViewModel.LoadListViewIndex(this.ViewModel.SelectedListViewIndex, null);
                }
            }

            // Index 1 puts the picker row directly after MainLayout's first child.
            MainLayout.Children.Insert(1, listPickerLayout);

            #region filter List

            if (_shouldShowFilterList)
            {
                var filterInfoList = ViewModel.FilterInfoList;
                // The filter row is added only when the view model supplies at least one filter.
                if (filterInfoList != null && filterInfoList.Count > 0)
                {
                    var filterListLayout = new Grid
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        RowSpacing = 0,
                        RowDefinitions = {
                            new RowDefinition { Height = GridLength.Auto }
                        }
                    };

                    // The filter row goes just after the search bar when there is one, otherwise
                    // just after the picker row. If the layout looked up is not a child of
                    // MainLayout, IndexOf returns -1 and the row goes first.
                    var idx = 1;
                    if (_searchBarLayout != null)
                    {
                        idx = MainLayout.Children.IndexOf(_searchBarLayout) + 1;
                    }
                    else
                    {
                        idx = MainLayout.Children.IndexOf(listPickerLayout) + 1;
                    }
                    MainLayout.Children.Insert(idx, filterListLayout);

                    // Adds one Auto-width column and one button per filter; FilterLabelStrings
                    // must hold at least as many entries as FilterInfoList.
                    for (var i = 0; i < filterInfoList.Count; i++)
                    {
                        filterListLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                        var title = ViewModel.FilterLabelStrings[i];
                        var filter = filterInfoList[i];

                        var filterButton = new LUButton
                        {
                            ParentDisposable = this,
                            Text = title,
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Center,
                            BackgroundColor = Color.Transparent,
                            TextColor = Setting.Instance.colorForLinks,
                            AutomationId = $"Button_ListFilter:{title}"

                        };
                        Grid.SetColumn(filterButton, i);
                        // StyleId carries the filter index as text so that FilterButton_Clicked
                        // can recover it; the third button, for example, gets "2".
                        filterButton.StyleId = $"{i}";
                        filterButton.Clicked += FilterButton_Clicked;
                        // Registers removal of the handler with the page's disposables.
                        this.AddDisposable(() =>
                        {
                            filterButton.Clicked -= FilterButton_Clicked;
                        });
                        filterListLayout.Children.Add(filterButton);
                    }
                }
            }

            #endregion

            // The record count label sits inside the search bar, so it appears only when the page
            // has one.
            if (_searchBarLayout != null)
            {
                _recordCountLabel = CreateRecordCountLabel();
                _searchBarLayout.Children.Add(RecordCountLabel);
            }

            ///Bottom toolbar
            _bottomToolbar = new BottomToolbar
            {
                StyleId = "BOTTOM_TOOLBAR"
            };
            // AddBottomToolbarItems is virtual and clears the toolbar first, so subclasses decide
            // all of its content.
            AddBottomToolbarItems(_bottomToolbar);
            MainLayout.Children.Add(_bottomToolbar);


            AddOnlineSearchOptionIfEnabled();

            // Activity indicator overlaying the list
            this.AddLoadingIndicator();
        }

        /// <summary>
        /// Adds the online search header and footer to the list and binds the search placeholder,
        /// but only on pages that are not related lists, have a search bar and have the online
        /// search setting turned on. The new modifier hides any base member of the same name, so a
        /// call made through a base-typed reference does not reach this method.
        /// </summary>
        public new void AddOnlineSearchOptionIfEnabled()
        {
            if (this.ViewModel is RelatedListPageVM)
            {
                return;
            }

            if (!_hasSearchBar)
            {
                return;
            }

            bool onlineSearchFlag = false;
            // The flag starts as false before the lookup fills it by reference.
            Setting.Instance.GetBoolSetting(Setting.kPulsarSettingEnableOnlineSearch, ref onlineSearchFlag);
            if (!onlineSearchFlag)
            {
                return;
            }

            // Header and footer are both OnlineSearchButton instances built with opposite flag
            // pairs: (false, true) here and (true, false) in the footer.
            MainListView.Header = new OnlineSearchButton(this.ViewModel, false, true) { Title = global::Resources.AppResources.ShowingSalesforceResults, AutomationId = "OnlineSearch_off" };

            Grid footerGrid = new Grid();

            footerGrid.RowDefinitions.Add(new RowDefinition());
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition());
            footerGrid.Children.Add(new OnlineSearchButton(this.ViewModel, true, false) { Title = global::Resources.AppResources.OnlineSearch_ClickToTurnOn, AutomationId = "OnlineSearch_on" });

            // Shows the view model's ErrorMessage in the same single grid cell as the footer
            // button.
            var onlineSearchErrorLabel = new LULabel()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = PulsarStyle.MainTextFontFamily,
                AutomationId = "OnlineSearch_ErrorMessage",
                BindingContext = ViewModel
            };

            onlineSearchErrorLabel.SetBinding(LULabel.TextProperty, nameof(ViewModel.ErrorMessage));

            footerGrid.Children.Add(onlineSearchErrorLabel);

            footerGrid.BindingContext = ViewModel;
            // The whole footer is visible only while IsReady is true.
            footerGrid.SetBinding(IsVisibleProperty, nameof(ViewModel.IsReady));
            MainListView.Footer = footerGrid;


            // Binds the placeholder so the search bar text follows SearchPlaceholderText.
            _searchBar.BindingContext = this.ViewModel;
            _searchBar.SetBinding(SearchBar.PlaceholderProperty, nameof(ViewModel.SearchPlaceholderText));
        }

        public void AddLoadingIndicator()
        {
            // Adds an 80 by 80 indicator to AbLayout so that it floats over the list rather than
            // taking a place in MainLayout.
            this.LoadingIndicator = new LUActivityIndicator()
            {
                Color = PulsarStyle.PulsarBlueColor,
                HeightRequest = 80,
                WidthRequest = 80,
            };

            this.AbLayout.Children.Add(this.LoadingIndicator);
            // With proportional flags on every value, (0.5, 0.5) centres the indicator and -1 for
            // width and height lets it take its own size.
            AbsoluteLayout.SetLayoutBounds(this.LoadingIndicator, new Rectangle(.5, .5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(this.LoadingIndicator, AbsoluteLayoutFlags.All);

            this.LoadingIndicator.BindingContext = this.ViewModel;
            // Visibility and spinning both follow IsLoading.
            this.LoadingIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.IsLoading));
            this.LoadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ViewModel.IsLoading));
        }

        private bool FindPinned()
        {
            // When the view model has an initial list view id, that id takes precedence and no pin
            // is applied.
            if (null != this.ViewModel.InitialListviewId)
            {
                return false;
            }

            // Looks up the id stored as the pin for this object type; the picker index is then
            // found by matching that id.
            string pinned = Setting.Instance.GetPinnedFilter(this.ViewModel.SObjectType);
            if (pinned != null && _listViewList.Count > 0)
            {
                var order = this.ViewModel.ListViewNameIds;
                // Matches on the id (Item2), not on the display name.
                var idx = order.FindIndex(t => t.Item2 == pinned);
                if (idx != -1)
                {
                    // This index is taken from ListViewNameIds but applied to the picker.
                    // CreateListViewPicker adds an entry for every name, empty ones included, so
                    // the two line up.
                    this._listViewPicker.SelectedIndex = idx;
                    // Returning true tells DrawLayout to skip its own choice of index.
                    return true;
                }
            }

            return false;
        }

        private bool SetToAnEmptyRecentListView(int idx)
        {
            // True only when idx is the recent list view and it has no records; DrawLayout uses
            // this to step past an empty recent list.
            if (this.ViewModel.RecentListViewIndex != idx)
            {
                return false;
            }
            return !this.ViewModel.HasRecentRecords();
        }

        private void PinListCommand()
        {
            // Stores the id of the selected list view as this object type's pin, replacing any
            // earlier pin; with no selection nothing is stored, and the icon is refreshed either
            // way.
            if (this._listViewPicker.SelectedIndex >= 0)
            {
                var nameId = this.ViewModel.ListViewNameIds[this._listViewPicker.SelectedIndex];
                Setting.Instance.SetPinnedFilter(this.ViewModel.SObjectType, nameId.Item2);
            }

            this.UpdatePin();
        }

        protected virtual void AddBottomToolbarItems(StackLayout bottomToolbar)
        {
            // Clears the toolbar, then adds controls only when create is enabled, the object is
            // layoutable, the create button is not hidden and edits are allowed; if any check
            // fails the toolbar stays empty.
            bottomToolbar.Children.Clear();

            bool isFSLOn = SFSubUtilLocator.SubUtil.getFieldServiceEnabled();
            // When getFieldServiceEnabled returns false, edits are allowed; when it returns true,
            // GetFSLEnableFullEditOnRecords decides.
            bool FSLAllowEdits = isFSLOn ? Setting.Instance.GetFSLEnableFullEditOnRecords() : true;

            if (this.ViewModel.CreateEnabled && this.ViewModel.Layoutable && !this.ViewModel.CreateButtonHidden && FSLAllowEdits)
            {
                View onlineButn = BottomToolbar.GetOnlineStatusButton(this);
                bottomToolbar.Children.Add(onlineButn);
                // The invisible BoxView expands to fill the space and pushes the following buttons
                // to the right end.
                bottomToolbar.Children.Add(new BoxView { Opacity = 0, HorizontalOptions = LayoutOptions.FillAndExpand });

                // We use a dynamic version of the export button so it can be
                // enabled and disabled on a per-list view basis.
                if (this.ViewModel.ExportEnabled)
                {
                    var saveDataButton = new LUButton(LightningUtilityIcon.UtilityDownload)
                    {
                        ParentDisposable = this,
                        TextColor = Setting.Instance.colorForLinks,
                        FontSize = Setting.Instance.toolbarIconSize,
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Center
                    };
                    saveDataButton.Clicked += SaveDataButton_Clicked;
                    this.AddDisposable(() =>
                    {
                        saveDataButton.Clicked -= SaveDataButton_Clicked;
                    });
                    bottomToolbar.Children.Add(saveDataButton);
                }

                // We can't use the dynamic create button because it needs to have
                // the "Api Create Shouldn't show" button so this is our static
                // version.
                if (!this.ViewModel.ApiCreateButtonHidden)
                {
                    var addNewButton = new LightningIconButton(this, LightningUtilityIcon.UtilityAdd, null, iconFirst: true)
                    {
                        TextColor = Setting.Instance.colorForLinks,
                        BackgroundColor = Color.Transparent,
                        FontSize = Setting.Instance.toolbarIconSize,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Center,
                        AutomationId = "Button_CreateNew"
                    };
                    addNewButton.Clicked += AddNewButton_Clicked;
                    this.AddDisposable(() =>
                    {
                        addNewButton.Clicked -= AddNewButton_Clicked;
                    });
                    bottomToolbar.Children.Add(addNewButton);
                }
            }
        }

        private async void SaveDataButton_Clicked(object sender, EventArgs e)
        {
            // Shows a progress popup, generates the CSV, starts launching it when a path comes
            // back, hides the popup and only then awaits the launch.
            await this.AcquireLockAsync(async () =>
            {
                await ActivityPopup.Show(global::Resources.AppResources.ObjectListPage_SaveDataButton_Clicked_Preparing_Export___);

                // A result that is not a string, null included, gives an already finished false
                // task, so nothing is launched.
                var fileTask = await ViewModel.GenerateCSVDataFile() is string path
                    ? FileUtil.FS.LaunchFile(path)
                    : Task.FromResult(false);

                await ActivityPopup.Hide();
                await fileTask;
            });
        }

        private Picker CreateListViewPicker()
        {
            var listViewPicker = new LUPicker
            {
                ButtonColor = Color.Transparent,
                TextColor = Setting.Instance.colorForLinks,
                HorizontalTextAlignment = TextAlignment.Center,
                CornerRadius = 0,
                MinimumWidthRequest = 200,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "ListView_Picker"
            };
            // Adds one item per list view name in order, so picker indexes match positions in
            // _listViewList.
            for (int i = 0; i < this._listViewList.Count; i++)
            {
                var s = this._listViewList[i];
                listViewPicker.Items.Add(s);
            }

            listViewPicker.SelectedIndexChanged += ListViewPicker_SelectedIndexChanged;
            // Registers removal of the handler with the page's disposables.
            this.AddDisposable(() =>
            {
                listViewPicker.SelectedIndexChanged -= ListViewPicker_SelectedIndexChanged;
            });

            return listViewPicker;
        }

        private void ListViewPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker is always built as an LUPicker, so the cast matches for this page's
            // picker.
            var picker = sender as LUPicker;

            var selectedIndex = picker.SelectedIndex;

            if (!picker.IndexUpdateShouldTriggerAction) // make sure apply filter action should be triggered, to avoid extra loading
            {
                picker.IndexUpdateShouldTriggerAction = true; // flip the flag
                return;
            }


            // Refreshes the pin icon for the new selection, then loads the list view.
            this.UpdatePin();

            UpdateSelectedListView(selectedIndex);
        }

        /// <summary>
        /// Clears the search text unless the change came from the search-all prompt, then loads the
        /// list view at selectedIndex; a negative index loads nothing. The load is not awaited; its
        /// callback rebuilds the column header on success, or on failure puts the picker back to
        /// the view model's selected index and shows a message.
        /// </summary>
        private void UpdateSelectedListView(int selectedIndex)
        {
            // Only ObjectListPageViewModel offers ClearSearch; view models of other types keep
            // their search.
            if (this.ViewModel is ObjectListPageViewModel && !_searchOnPickListChange)
            {
                var model = this.ViewModel as ObjectListPageViewModel;
                model.ClearSearch();
            }
            // The flag covers a single change only.
            _searchOnPickListChange = false;

            if (selectedIndex < 0)
            {
                return;
            }

            this.ViewModel.LoadListViewIndex(selectedIndex,
                async (bool success, string optionalMessage) =>
                {
                    if (success)
                    {
                        // update list heading
                        if (HeaderView != null)
                        {
                            HeaderView.Content = GetHeaderLayout();
                        }
                    }
                    else
                    {
                        log.Info("ListViewPicker_SelectedIndexChanged: failed to load listview");
                        // failed to load list
                        var picker = _listViewPicker as LUPicker;
                        if (null != picker)
                        {
                            log.Info($"ListViewPicker_SelectedIndexChanged: failed list view ({picker.SelectedItem})");
                            // Resetting the index raises SelectedIndexChanged, which runs this
                            // method again for that index unless the picker's trigger flag is off.
                            picker.SelectedIndex = this.ViewModel.SelectedListViewIndex;

                            // With no message from the view model, the alert reads "0 " followed
                            // by the localized Records text.
                            var messageText = optionalMessage ?? $"0 {(global::Resources.AppResources.Records)}";
                            await this.DisplayAlert(picker.SelectedItem as string, messageText, global::Resources.AppResources.OK);
                        }
                    }
                });
        }

        private void UpdatePin()
        {
            // Returns with no change when nothing is selected or there is no pin button. The
            // ListViewNameIds lookup comes before the button check, so the index must be valid in
            // that list.
            var idx = this._listViewPicker.SelectedIndex;
            if (idx < 0) return;

            var pinned = Setting.Instance.GetPinnedFilter(this.ViewModel.SObjectType);
            var sel = this.ViewModel.ListViewNameIds[idx];
            if (null == _pinListButton)
            {
                return;
            }
            // The filled Pinned icon marks the selected list view as the stored pin; the plain Pin
            // icon is shown otherwise.
            LULabel iconHelper = sel.Item2 == pinned ? PulsarStyle.UtilityIcon("Pinned", 46) : PulsarStyle.UtilityIcon("Pin", 46);
            this._pinListButton.FontFamily = iconHelper.FontFamily;
            this._pinListButton.FontSize = Setting.Instance.toolbarIconSize;
            this._pinListButton.Text = iconHelper.Text;
        }

        // Draw the top  Column Headers
        protected override Xamarin.Forms.Layout GetHeaderLayout()
        {
            // Builds the column heading row from the view model's header labels spread across the
            // page width; UpdateSelectedListView calls this again after each successful load.
            var titleHighlights = this.ViewModel.GetHeaderLabelDataList();
            var titleSection = ViewUtil.EvenlySpacedLabelGridRow(this, null, titleHighlights, this.PageWidth, true, true);

            // Padding order is left, top, right, bottom.
            titleSection.Padding = new Thickness(8, 20, 8, 5);

            return titleSection;
        }

        // Create the record count label
        private LULabel CreateRecordCountLabel()
        {
            // Bound to NumberOfRecordsLabelText, so the count updates without further calls; it is
            // 100 wide and aligned to the end of the search bar.
            var ret = new LULabel()
            {
                TextColor = PulsarStyle.MainTextColor,
                FontFamily = PulsarStyle.MainTextFontFamily,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 100,
                HorizontalTextAlignment = TextAlignment.Center,
                BindingContext = ViewModel,
            };
            ret.SetBinding(LULabel.TextProperty, nameof(ViewModel.NumberOfRecordsLabelText));


            return ret;
        }

        private async void FilterButton_Clicked(object sender, EventArgs e)
        {
            // Recovers the filter index from StyleId, opens the view model's picklist page for it,
            // and when done pops that page and relabels the button with the current
            // FilterLabelStrings entry.
            LUButton filterButton = (LUButton)sender;

            //Get FilterIndex from filterButton's Id
            string index = filterButton.StyleId;
            int i = 0;
            // A StyleId that is not a number ends the handler with a logged error.
            if (!int.TryParse(index, out i))
            {
                log.Error("ListPage: filter button pressed; failed to parse index");
                return;
            }

            // These are async lambdas stored as Action, so whoever invokes them cannot await the
            // pop.
            Action doneAction = async () => {
                await LUNavigation.PopAsync(false);
                string text = ViewModel.FilterLabelStrings[i];
                filterButton.Text = text;
            };

            Action cancelAction = async () => await LUNavigation.PopAsync(false);

            var picklistPage = await ViewModel.PicklistPageForFilterIndex(i, doneAction, cancelAction);
            await LUNavigation.PushAsync(picklistPage);
        }

        private void ListViewButton_Clicked(object sender, EventArgs e)
        {
            // Resets the picker to no selection (-1) and focuses it. The -1 reaches the change
            // handler, where UpdatePin returns early and UpdateSelectedListView clears the search
            // and loads nothing.
            if (_listViewPicker.IsFocused)
            {
                _listViewPicker.Unfocus();
            }
            _listViewPicker.SelectedIndex = -1;
            _listViewPicker.Focus();
        }

        /// <summary>
        /// Taps do nothing here; rows are opened in OnSelection.
        /// </summary>
        protected override void OnTapped(object sender, ItemTappedEventArgs e)
        {
            // NOP
        }

        /// <summary>
        /// Acts only on a row that is a string dictionary with a non-empty Id. Under the page lock
        /// it shows the opening popup, syncs the record first when it came from online search, then
        /// either opens the HTML document set up for this object type or pushes the record's detail
        /// page in display mode. The popup is hidden afterwards whether or not an Id was found.
        /// </summary>
        protected override async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                if (e.SelectedItem is IDictionary<string, string> item)
                {
                    await ActivityPopup.Show(global::Resources.AppResources.ObjectDetailPage_DrawLayout_Opening___);

                    if (item.Count > 0 && item.TryGetValue("Id", out var objId))
                    {
                        bool success = await SingleSyncRecordIfFromOnlineSearch(item);

                        // A non-empty document id for the object type means the row opens that
                        // document instead of a detail page.
                        var docId = Setting.Instance.HTMLDocumentIdForObjectType(this._viewModel.ObjectInfo.ObjectType);
                        if (!string.IsNullOrEmpty(docId))
                        {
                            var hud = await ViewUtil.ShowHudIfPossible(global::Resources.AppResources.Open + "…", null);

                            // Progress values are posted to the main thread and applied to the HUD
                            // only when one was shown.
                            Action<double> progress = pct =>
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (hud != null)
                                    {
                                        await hud.UpdateProgress(pct);
                                    }
                                });
                            };

                            // The document receives the record Id under the ref_id key.
                            var dict = new Dictionary<string, string> { { "ref_id", objId } };


                            var docButtonAction = DocumentUtil.DocumentButtonActionForId(docId);
                            var success2 = await DocumentUtil.OpenDocument(docButtonAction, dict, progress);

                            // The HUD is hidden on the main thread, and an error alert follows
                            // when the document could not be opened.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ViewUtil.HideHudIfPossible();

                                if (!success2)
                                {
                                    await this.DisplayAlert(global::Resources.AppResources.Error, global::Resources.AppResources.ErrorDocSyncFailure, global::Resources.AppResources.OK);
                                }
                            });
                        }
                        else
                        {
                            // Regular object
                            Page objectDetailPage = await ViewUtil.DetailPageForObject(objId, null, SFLayoutMode.LayoutModeDisplay);

                            // A null page means no detail page was built, so nothing is pushed.
                            if (objectDetailPage != null)
                            {
                                await LUNavigation.PushAsync(objectDetailPage);
                            }
                        }
                    }

                    await ActivityPopup.Hide();
                }
            });
        }

        protected virtual async void AddNewButton_Clicked(object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                // Opens a create-mode detail page for this object type with no record id.
                await ViewUtil.PushDetailPageForObject(null, this.ViewModel.ObjectInfo.ObjectType, null, false, SFLayoutMode.LayoutModeCreate);
            });
        }

    /// <summary>
    /// To see if we should do a single record sync if the user selected a record from an online search and it wasn't the latest instance of it.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="showLoadingIndicator">If we should show the loading indicator here, or if it was taken care of up in the chain</param>
    /// <returns>If it was a record from online search</returns>
    protected async Task<bool> SingleSyncRecordIfFromOnlineSearch(IDictionary<string, string> item, bool showLoadingIndicator = false)
        {
            // Only items carrying the FromOnlineSearch key and an Id are synced. The result is
            // false both when the sync fails and when the item did not come from online search.
            if (showLoadingIndicator)
            {
                await ActivityPopup.Show(global::Resources.AppResources.ObjectDetailPage_DrawLayout_Opening___);
            }

            if (item.ContainsKey(OnlineSearchService.FromOnlineSearch) && item.TryGetValue("Id", out var objId))
            {
                var syncResult = await SingleObjectSyncService.SyncObjectWithId(objId);

                // Any result other than success counts as a failure.
                if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS)
                {
                    log.Error("Single object sync of record obtained from online search failed: " + objId);
                    // sync fail, this record was deleted from SF server or didn't sync down, 
                    //  should not show this record
                    return false;
                }
                return true;
            }

            if (showLoadingIndicator)
            {
                await ActivityPopup.Hide();
            }
            return false;
        }
    }
}
