/*
 * Provides a search button that opens one shared search page, which queries each object type named
 * in HomePageViewModel.GlobalSearchObjectList and lists matching records by type. GlobalSearchBar
 * builds the page once and pushes it on every click. Sync notifications disable the button and
 * clear the page, then re-enable it and rebuild the per-type view models. Search hands each view
 * model the query text, which becomes its extra where clause, loads a list view, and a one-shot
 * CollectionChanged handler renders rows into the section reserved for that type. Search runs
 * through Task.Run, so every UI change is posted with Device.BeginInvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlphaChiTech.Virtualization;
using Resources;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar.Views {
    /// <summary>
    /// Registers itself with the parent disposable, so it is torn down along with its parent.
    /// </summary>
    public class GlobalSearchBar : ContentView, ILockout, IMessageObserver, LUDisposable {
        public LUButton SearchBar { get; }
        /// <summary>
        /// Replaced as a whole list by each parse, never changed in place, so a running Search loop
        /// keeps the list it started with.
        /// </summary>
        public IReadOnlyList<GlobalSearchListPageViewModel> ObjectsToSearch { get; private set; }

        /// <summary>
        /// Nulled in Dispose, which is why the sync-started handler reaches the page through a
        /// null-conditional call.
        /// </summary>
        GlobalSearchBarPage SearchPage { get; set; }

        public GlobalSearchBar(LUDisposable parentDisposable) {
            BackgroundColor = Setting.Instance.PulsarBlueColor;
            HorizontalOptions = LayoutOptions.Fill;

            // The button starts disabled if a sync is already running, matching what the sync
            // notifications set later.
            bool isDoSyncRunning = App.currentSession.GetDoSyncRunning();
            SearchBar = new LUButton(LightningUtilityIcon.UtilitySearch) {
                IsEnabled = !isDoSyncRunning,
                AutomationId = "SearchBar_Home",
                TextColor = Color.White,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                HorizontalOptions = LayoutOptions.Start,
                ParentDisposable = this
            };
            // Built once and reused on every click, so the query and results stay on the page
            // between visits.
            SearchPage = new GlobalSearchBarPage(this);

            // Removing before adding keeps exactly one subscription; the disposable action
            // detaches it on teardown.
            SearchBar.Clicked -= SearchBar_Clicked;
            SearchBar.Clicked += SearchBar_Clicked;
            this.AddDisposable(() => {
                SearchBar.Clicked -= SearchBar_Clicked;
            });

            // Search("") clears the bar text, header and results, then returns before querying
            // because the text is blank.
            this.Subscribe<UserSession>(Setting.NOTIF_SYNC_STARTED, async (s) => {
                await Hlp.MainThreadActionAsync(() => {
                    Device.BeginInvokeOnMainThread(() => {
                        SearchBar.IsEnabled = false;
                        SearchPage?.Search("");
                    });
                });
            });

            // Re-enables the button and rebuilds the view models from the object list as it stands
            // once the sync is done.
            this.Subscribe<UserSession>(Setting.NOTIF_SYNC_DONE, async (s) => {
                await Hlp.MainThreadActionAsync(() => {
                    Device.BeginInvokeOnMainThread(() => {
                        SearchBar.IsEnabled = true;
                    });

                    ParseSearchListIntoObjects(HomePageViewModel.GlobalSearchObjectList);
                });
            });

            ParseSearchListIntoObjects(HomePageViewModel.GlobalSearchObjectList);
            Content = SearchBar;
            parentDisposable.AddDisposable(this);
        }

        /// <summary>
        /// Focus is set only after the push completes, so typing goes straight into the page's own
        /// search field.
        /// </summary>
        async void SearchBar_Clicked(object sender, EventArgs e) {
            await xpulsar.Navigation.LUNavigation.PushAsync(SearchPage);
            SearchPage.SearchPageBar.SearchBar.Focus();
        }

        /// <summary>
        /// Disposes the page explicitly with true, because the page's own Dispose override only
        /// logs, then drops the reference and disposes this view.
        /// </summary>
        public void Dispose() {
            if (SearchPage != null) {
                LUDisposableExtension.Dispose(SearchPage, true);
                SearchPage = null;
            }
            LUDisposableExtension.Dispose(this, true);
        }

        /// <summary>
        /// Drops the UserSession subscriptions made in the constructor.
        /// </summary>
        public virtual void ManagedDispose() {
            this.UnsubscribeAll<UserSession>();
        }
            
        public bool IsDisposed {get; set;}
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }
        /// <summary>
        /// One view model per object type name, in list order; that order sets the order of result
        /// sections. An empty list leaves nothing to search.
        /// </summary>
        void ParseSearchListIntoObjects(IReadOnlyList<string> sObjectsToSearch) {
            var listsToSearch = new List<GlobalSearchListPageViewModel>();

            foreach (string sObject in sObjectsToSearch) {
                listsToSearch.Add(new GlobalSearchListPageViewModel(sObject));
            }
            this.ObjectsToSearch = listsToSearch;
        }
    }

    public class GlobalSearchBarPage : LUContentPage
    {
        public LUSearchBarLayout SearchPageBar { get; }
        ContentView SearchLabelHeader { get; }
        StackLayout Results { get; }
        GlobalSearchBar GlobalSearchBar { get; set; }

        SearchMode CurrentSearchMode { get; set; }
        SearchLayoutMode CurrentLayoutMode { get; set; }

        /// <summary>
        /// The last query run; Search skips a call whose text equals it.
        /// </summary>
        string SavedSearchText { get; set; }

        public GlobalSearchBarPage(GlobalSearchBar globalSearchBar) : base(showTopToolbar: false) {
            this.GlobalSearchBar = globalSearchBar;

            SearchPageBar = new LUSearchBarLayout(this) {
                AndroidHideDefaultMagnifyingIcon = true,
                SearchCommand = new Command(async () => {
                    // The lock keeps a second submit from starting a search while one is in
                    // progress; Task.Run takes the work off the UI thread.
                    await this.AcquireLockAsync(async () => {
                        await Task.Run(async () => {
                            await Search(SearchPageBar.Text);
                        });
                    });
                })
            };
            SearchPageBar.SearchBar.AutomationId = "SearchBar_Page";

            Results = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0, Padding = 0 };
            SearchLabelHeader = new ContentView { Content = new BoxView() };

            LUButton backButton = new LUButton(LightningUtilityIcon.UtilityBack){
                ParentDisposable = this,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                AutomationId = "Button_LeftAction"
            };

            if (Device.Idiom == TargetIdiom.Phone) {
                backButton.Padding = Setting.Instance.toolbarButtonPaddingPhone;
            }
            // The back button only pops the page; it does not dispose it, so the page can be
            // pushed again.
            EventHandler backButton_Clicked = async (s, e) => {
                await xpulsar.Navigation.LUNavigation.PopAsync();
            };

            backButton.Clicked -= backButton_Clicked;
            backButton.Clicked += backButton_Clicked;
            this.AddDisposable(() => {
                backButton.Clicked -= backButton_Clicked;
            });
            
            MainLayout.Children.Add(new StackLayout {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children = {
                    new StackLayout {
                        Padding = 0,
                        Spacing = 10,
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = {
                            backButton,
                            SearchPageBar
                        }
                    },
                    SearchLabelHeader,
                    new ScrollView {
                        Orientation = ScrollOrientation.Vertical,
                        Padding = new Thickness(10, 0, 10, 10),
                        AutomationId = "ScrollView_Results",
                        Content = new StackLayout {
                            Orientation = StackOrientation.Vertical,
                            Padding = 0,
                            Spacing = 10,
                            Children = {
                                Results
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Real teardown comes through LUDisposableExtension.Dispose, called from GlobalSearchBar.
        /// </summary>
        public override void Dispose() {
            log.Debug("Avoiding regular dispose pattern due to GlobalSearchBarPage semi-singleton nature ...");
        }

        public override void ManagedDispose() {
            base.ManagedDispose();
        }

        /// <summary>
        /// Per-type cap: 40 matching rows show the first 25 and are flagged as limited, while 25
        /// rows show all of them, unflagged.
        /// </summary>
        public const int MAX_OBJECT_RESULTS = 25;
        public async Task Search(string searchText) {
            // Equality includes null, so submitting "acme" twice queries once; SelectModes resets
            // this value to force a rerun.
            if (SavedSearchText == searchText) {
                return;
            }
            SavedSearchText = searchText;

            Device.BeginInvokeOnMainThread(() => {
                GlobalSearchBar.SearchBar.Text = searchText;
                SearchLabelHeader.Content = new BoxView();
                Results.Children.Clear();
            });

            if (String.IsNullOrWhiteSpace(searchText)) {
                return;
            }

            // The no-results header is shown first and replaced only when some type returns rows.
            Device.BeginInvokeOnMainThread(() => {
                SearchLabelHeader.Content = new ObjectSearchResult(null, null, false, SearchLayoutMode.table, String.Format(AppResources.NoResultsForQuery, searchText), null);
            });

            Hlp.Log("Searching: " + searchText);
            LUActivityPopup hud = await ViewUtil.ShowHudIfPossible(AppResources.GlobalSearchBarPage_Search_Searching___);
            try {

                // count grows only for types that get a section, so idx matches their section's
                // position: if the first type is skipped, the second writes to
                // Results.Children[0].
                int count = 0;
                foreach (var gslpvm in GlobalSearchBar.ObjectsToSearch) {
                    int listViewIndex = gslpvm.DefaultListViewIndex;
                    var listViewList = gslpvm.GetListViewList();
                    // Falls back to the first list view when no default is set.
                    if (listViewIndex < 0 && listViewList.Count > 0) {
                        listViewIndex = 0;
                    }
                    ErrorUtil.LUAssert(listViewIndex >= 0);
                    // A null ListFields makes the lifted comparison false, so only an empty,
                    // non-null field list skips the type.
                    if (listViewIndex < 0 || gslpvm.ListFields?.Count <= 0) {
                        log.Warn("Global Search no list views for " + gslpvm.ObjectInfo?.ObjectType);
                        continue;
                    }
                    log.Info("GlobalSearch querying " + gslpvm.ObjectInfo?.ObjectType + " to queryable list");
                    // The empty section is queued before loading starts, ahead of the handler's
                    // update that indexes into it.
                    Device.BeginInvokeOnMainThread(() => {
                        Results.Children.Add(new StackLayout {
                            Orientation = StackOrientation.Vertical,
                            Padding = 0,
                            Spacing = 10
                        });
                    });
                    int idx = count;
                    NotifyCollectionChangedEventHandler gslpvm_ListDataSource_CollectionChanged = null;
                    // Detaches on its first event, so only the first change after loading renders;
                    // an empty result leaves the section blank.
                    gslpvm_ListDataSource_CollectionChanged = (sender, e) => {
                        gslpvm.ListDataSource.CollectionChanged -= gslpvm_ListDataSource_CollectionChanged;
                        var listDataSource = (VirtualizingObservableCollection<IDictionary<string, string>>)sender;
                        if (listDataSource.Count <= 0) {
                            return;
                        }
                        Device.BeginInvokeOnMainThread(() => {
                            string searchResultTmp = AppResources.GlobalSearchBarPage_Search_Results_for_query;
                            SearchLabelHeader.Content = new ObjectSearchResult(null, null, false, SearchLayoutMode.table, searchResultTmp + " : " + searchText, null);
                            var stackLayout = ((StackLayout)Results.Children[idx]);
                            stackLayout.Children.Clear();
                            IReadOnlyList<IDictionary<string, string>> limitedSearch;
                            bool limited;
                            if (listDataSource.Count > MAX_OBJECT_RESULTS) {
                                limitedSearch = listDataSource.Take(MAX_OBJECT_RESULTS).ToList();
                                limited = true;
                            } else {
                                // Copies all rows into a list; the count is already known to be
                                // within the cap.
                                limitedSearch = listDataSource.Where(ev => true).ToList();
                                limited = false;
                            }
                            // Uses the current layout mode chosen through SelectModes.
                            stackLayout.Children.Add(new ObjectSearchResult(gslpvm, limitedSearch, limited, CurrentLayoutMode, null, searchText));
                        });
                    };

                    gslpvm.ListDataSource.CollectionChanged += gslpvm_ListDataSource_CollectionChanged;
                    // Also detaches on page disposal, in case the event never fires.
                    this.AddDisposable(() => {
                        gslpvm.ListDataSource.CollectionChanged -= gslpvm_ListDataSource_CollectionChanged;
                    });

                    // The setter turns the text into a like clause that AdditionalWhereClause
                    // feeds into the query.
                    gslpvm.SearchText = searchText;
                    // Types load one after another; count grows only after a section was added.
                    await gslpvm.LoadListViewIndex(listViewIndex);
                    count++;
                }
            } catch (System.Exception x) {
                log.Error("OOPS GlobalSearch: " + x.Message);
            }
            // Runs on both the normal and the caught-exception path.
            await ViewUtil.HideHudIfExists();
        }

        /// <summary>
        /// Changing either mode clears the saved query and reruns the current text, if any, with
        /// the new modes.
        /// </summary>
        public async Task SelectModes(SearchMode searchMode, SearchLayoutMode layoutMode) {
            if (searchMode == CurrentSearchMode && layoutMode == CurrentLayoutMode) {
                return;
            }
            CurrentSearchMode = searchMode;
            CurrentLayoutMode = layoutMode;
            // Search returns early on unchanged text, so the saved query is forgotten first.
            SavedSearchText = null;
            if (!String.IsNullOrEmpty(SearchPageBar.Text)) {
                await Task.Run(async () => {
                    await Search(SearchPageBar.Text);
                });
            }
        }
    }

    public class GlobalSearchListPageViewModel : ObjectListPageViewModel
    {
        /// <summary>
        /// Write-only: only the derived clause is kept, not the raw text.
        /// </summary>
        public string SearchText { set {
                SearchWhereClause = CalcLikeClause(value);
            }}
        public string SearchWhereClause { get; private set; }

        public GlobalSearchListPageViewModel (string objectType) : base(objectType) {
        }

        public string GetExposedNameField() {
            return getNameField(this.ObjectInfo?.ObjectType);
        }

        protected override string AdditionalWhereClause() {
            return SearchWhereClause;
        }

        /// <summary>
        /// Limits this view model to the default list view; Search falls back to index 0 when none
        /// is set.
        /// </summary>
        protected override bool shouldShowOnlyDefaultListView() {
            return true;
        }
    }
}
