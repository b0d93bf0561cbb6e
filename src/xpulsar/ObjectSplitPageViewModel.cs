using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.UIHelpers;
using xpulsar.Util;

using Resources;

namespace xpulsar
{
    public class SplitNavigationStackItem
    {
        public SplitDetailPage_t PageType { get; set; }
        public string Relationship { get; set; }
    }
    public class ObjectSplitPageViewModel : DisposableObservable, IObjectSplitPageViewModel
    {
        private string _objectId;
        public string SObjectId
        {
            get
            {
                return _objectId;
            }
            set
            {
                _objectId = value;
            }
        }

        private string _objectType;
        public string SObjectType
        {
            get
            {
                return _objectType;
            }
            set
            {
                _objectType = value;
            }
        }

        private bool _inRelatedEnabled = false;


        // easier to not have children inherit from DetailPVM, but from an
        // interface that abstracts it, hence this hack
        private bool InRelated
        {
            get
            {
                return _inRelatedEnabled && DetailPVM.LayoutMode == SFLayoutMode.LayoutModeDisplay;
            }

        }

        private SFLayoutMode _initialLayoutMode;

        public IObjectDetailPageViewModel DetailPVM { get; set; }

        private IObjectDetailPageViewModel _parentObjectPVM;
        private IDictionary<string, string> _defaultValues;
        private SFObjectInfo _objectInfo;
        public SFObjectInfo ObjectInfo
        {
            get
            {
                if (_objectInfo == null)
                {
                    if (!SFObjectInfo.GetSFObjectInfo(_objectType, out _objectInfo))
                    {
                        log.Error("SplitViewModel has no schema info (" + _objectType + ")!");
                        return null;
                    }
                    else
                    {
                        return _objectInfo;
                    }
                }
                return _objectInfo;
            }
        }

        private string _navTitle;
        public string NavTitle
        {
            get
            {
                return _navTitle;
            }

            set
            {
                _navTitle = value;
                OnPropertyChanged("NavTitle");
            }
        }

        private IRelatedListPageViewModel _relatedPVM;
        public IRelatedListPageViewModel RelatedPVM
        {
            get
            {
                if (RelatedLists.Count <= SelectedRelatedListIndex)
                {
                    return null;
                }

                _relatedPVM = RelatedLists[SelectedRelatedListIndex];
                _relatedPVM.ToggleMaster = () => { MasterPresented = !MasterPresented; };
                return _relatedPVM;
            }
        }

        private List<IDictionary<string,string>> _relatedSections;
        public List<IDictionary<string,string>> RelatedSections
        {
            get
            {
                if(_relatedSections == null)
                {
                    var relatedLists = RelatedLists;
                    _relatedSections = new List<IDictionary<string, string>>();
                    foreach(var r in relatedLists)
                    {
                        var dict = new Dictionary<string, string>();
                        dict.Add("label", r.Label);
                        dict.Add("sobject", r.ObjectInfo.ObjectType);
                        dict.Add("relationship", r.Relationship);

                        _relatedSections.Add(dict);
                    }
                }

                return _relatedSections;
            }
        }

        private List<IRelatedListPageViewModel> _relatedLists;
        public List<IRelatedListPageViewModel> RelatedLists
        {
            get
            {
                // get related list sections from object layout
                if(_relatedLists == null)
                {
                    _relatedLists = new List<IRelatedListPageViewModel>();

                    // this can occur if page is loaded without internet access and layout is missing
                    if (DetailPVM.Layout == null)
                    {
                        return _relatedLists;
                    }

                    foreach (var kv in DetailPVM.RelatedLists)
                    {
                        var rlpvm = kv.Value as RelatedListPageViewModel;
                        _relatedLists.Add(rlpvm);
                    }
                }

                return _relatedLists;
            }

            set
            {
                _relatedLists = value;
            }
        }

        private Page _detail;
        public Page DetailPage
        {
            get
            {
                if (_detail == null)
                {
                    _detail = DetailPageForObject();
                }

                return _detail;
            }
            set
            {
                _detail = value;
                OnPropertyChanged("DetailPage");
            }
        }

        private Page _master;
        public Page MasterPage
        {

            get
            {
                if (_master == null)
                {
                    _master = MasterPageForObject();
                }

                return _master;
            }
            set
            {
                _master = value;
                OnPropertyChanged("MasterPage");
            }

        }

        public MasterBehavior MasterBehavior
        {
            get
            {
                if (Hlp.IsTablet)
                {
                    return MasterBehavior.SplitOnLandscape;
                }
                return MasterBehavior.SplitOnPortrait;
            }
        }

        int _selectedRelatedListIndex;
        int SelectedRelatedListIndex
        {
            get
            {
                return _selectedRelatedListIndex;
            }
            set
            {
                _selectedRelatedListIndex = value;
            }
        }

        public bool AllowToggleMaster
        {
            get
            {
                if (MasterBehavior == MasterBehavior.SplitOnPortrait)
                {
                    return true;
                }

                return App.ScreenWidth < App.ScreenHeight;
            }
        }

        public bool MasterPresented
        {
            get
            {
                var soPage = _master?.Parent as ObjectSplitPage;
                return (soPage?.IsPresented ?? false);
            }
            set
            {
                var soPage = _master?.Parent as ObjectSplitPage;

                if (soPage != null && AllowToggleMaster)
                {
                    soPage.IsPresented = value;
                }
            }
        }

        public static async Task<ObjectSplitPageViewModel> Factory(string objectType, string objectId = null,
                                SFLayoutMode layoutMode = SFLayoutMode.LayoutModeCreate,
                                IDictionary<string, string> defaultValues = null,
                                IObjectDetailPageViewModel parentPVM = null,
                                bool shouldSkipSetting = false,
                                SFLayout layout = null)
        {
            // have to create SOPVM first, without a DetailPVM
            var ospvm = new ObjectSplitPageViewModel(objectType, objectId, layoutMode, defaultValues, parentPVM, shouldSkipSetting);

            var odpvm = new ObjectDetailPageViewModel(objectType, ospvm as IObjectSplitPageViewModel,
                                                objectId, layoutMode,
                                                defaultValues,
                                                parentPVM,
                                                shouldSkipSetting,
                                                layout);

            if (!odpvm.IsValidObject)
            {
                log.Warn("ObjectSplitPageViewModel.Factory() : DetailPVM is not valid, could not load SObject data?");
            }

            ospvm.SObjectType = odpvm.SObjectType; ; // can change if we started off with mini object
            ospvm.SObjectId = odpvm.SObjectId;  // new objects

            // nasty bit of caching magic here, clearing the object info cache so we can regenerate from the
            // actual object type initially given
            ospvm._objectInfo = null;
            var objectInfo = ospvm.ObjectInfo;

            odpvm.ToggleMaster = () => { if (layoutMode != SFLayoutMode.LayoutModeCreate) { ospvm.MasterPresented = !ospvm.MasterPresented; } };

            ospvm.DetailPVM = odpvm;

            await odpvm.ProcessOnCreateTrigger();

            if (!odpvm.IsValidObject)
            {
                log.Warn("ObjectSplitPageViewModel.Factory() : DetailPVM is not valid, maybe an onCreate trigger exists?");
            }

            return ospvm;
        }

        private Dictionary<string, RelatedListPage> _relatedPageCache = new Dictionary<string, RelatedListPage>();

        protected ObjectSplitPageViewModel(string objectType, string objectId = null,
                                        SFLayoutMode layoutMode = SFLayoutMode.LayoutModeCreate,
                                        IDictionary<string, string> defaultValues = null,
                                        IObjectDetailPageViewModel parentPVM = null,
                                        bool shouldSkipSetting = false) : base()
        {

            _inRelatedEnabled = false;
            _initialLayoutMode = layoutMode;

            _objectId = objectId;
            _objectType = objectType;
            _defaultValues = defaultValues;
            _parentObjectPVM = parentPVM;

            _shouldSkipSetting = shouldSkipSetting;

            MasterPresented = false;
            IsModal = false;

            _localNavigationStack = new Stack<SplitNavigationStackItem>();
            _processingLocalPop = false;
        }

        public Task<ObjectSplitPageViewModel> DuplicateForMode(SFLayoutMode mode)
        {
            var defaultvalues = (mode == SFLayoutMode.LayoutModeDisplay) ? (IDictionary<string, string>)null : _defaultValues;
            return Factory(SObjectType, SObjectId, mode, defaultvalues);
        }

        public override void ManagedDispose()
        {
            base.ManagedDispose();
            _cachedDetailPage = null;
            _relatedPageCache.Clear();
            _relatedPageCache = null;
        }

        public bool IsModal { get; set; }

        private ObjectDetailPage _cachedDetailPage = null;
        // grr, have to recreate the page completely
        public Page DetailPageForObject()
        {
            Page page;
            var item = new SplitNavigationStackItem();

            if (InRelated)
            {
                RelatedListPage rlPage = null;
                string relationship = RelatedPVM.Relationship;
                item.PageType = SplitDetailPage_t.RELATED_LIST;
                item.Relationship = relationship;

                if (!_relatedPageCache.TryGetValue(relationship, out rlPage))
                {
                    rlPage = new RelatedListPage(RelatedPVM);
                    rlPage.IsModal = IsModal;
                    _relatedPageCache.Add(relationship, rlPage);
                }

                setCurrentNavTitle();
                page = rlPage;

            }
            else
            {
                var odPage = _cachedDetailPage;

                if (odPage == null)
                {
                    item.PageType = SplitDetailPage_t.OBJECT_DETAIL;
                    odPage = new ObjectDetailPage(DetailPVM);
                    odPage.IsModal = IsModal;

                    _cachedDetailPage = odPage;
                }

                setCurrentNavTitle();
                page = odPage;
            }

            if (!_processingLocalPop)
            {
                _localNavigationStack.Push(item);
            }

            return page;
        }

        private Stack<SplitNavigationStackItem> _localNavigationStack; // supports pop navigation within detail
        private bool _processingLocalPop;

        public async Task<bool> PopSplitNavigation()
        {
            if (_localNavigationStack.Count > 0)
                _localNavigationStack.Pop();

            if (_localNavigationStack.Count == 0)
            {
                var disposable = _detail as IDisposable;
                disposable?.Dispose();
                return false;
            }

            _processingLocalPop = true;

            var item = _localNavigationStack.Peek();

            if (item.PageType == SplitDetailPage_t.OBJECT_DETAIL)
            {
                ShowObjectDetail();
            }
            else
            {
                await NavigateToRelatedList(item.Relationship);
            }

            _processingLocalPop = false;
            return true;
        }

        #region Master page

        public Page MasterPageForObject()
        {
            double rowHeight = (Device.Idiom == TargetIdiom.Tablet) ? 44 : 60;

            _inRelatedEnabled = true;
            var title = new LULabel()
            {
                Text = (InRelated) ? ObjectInfo.Label() + " " + AppResources.RelatedLists : ObjectInfo.Label() + " " + AppResources.Sections,
                FontSize = Setting.Instance.mainFontSize,
                FontFamily = PulsarStyle.MainTextFontFamily,

                TextColor = PulsarStyle.MainTextColor,

                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,

                MinimumHeightRequest = rowHeight,
                HeightRequest = rowHeight,
                BackgroundColor = PulsarStyle.MasterPageHeaderBackgroundColor,
            };

            var listView = new LUListView()
            {
                AutomationId = "ListView_Related",
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorColor = Setting.Instance.labelTextColor,
                SeparatorVisibility = SeparatorVisibility.Default
            };

            var wasInRelated = InRelated;
            listView.ItemTemplate = new DataTemplate(() =>
             {
                 var cell = new PicklistCell(this)
                 {
                     PicklistItemKey = "label",
                     MainTextColor = PulsarStyle.MainTextColor,
                     BackgroundColor = Setting.Instance.MainTextColor,
                     ShouldShowSelection = false,
                     LabelTextColor = PulsarStyle.LinkColor,
                 };
                 cell.TapAction = tapActionForCell(listView, cell, wasInRelated);
                 return cell;
             });

            var itemsource = new List<IDictionary<string, string>>();
            if (InRelated)
            {
                itemsource = RelatedSections;
            }
            else
            {
                var sectionsForLayout = DetailPVM.LayoutInitialized() ? 
                                            DetailPVM.HeadingStructs : 
                                            new List<SFLayout.HeadingStruct>();
                foreach(var heading in sectionsForLayout)
                {
                    var dict = new Dictionary<string, string>()
                    {
                        { "label", heading.headingString }
                    };
                    itemsource.Add(dict);                    
                }

            }
            listView.ItemsSource = itemsource;

            var ContextSwitchButton = new LUButton()
            {
                ParentDisposable = this,
                Text = (InRelated) ? AppResources.Detail : AppResources.Related,
                TextColor = PulsarStyle.LinkColor,
                FontSize = Setting.Instance.toolbarIconSize,
                FontAttributes = FontAttributes.None,
                BorderColor = Setting.Instance.labelTextColor,
                CornerRadius = 5,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "Button_GotoDetail"

            };
            ContextSwitchButton.Clicked += ContextSwitchButton_Clicked;
            this.AddDisposable(() => { ContextSwitchButton.Clicked -= ContextSwitchButton_Clicked; });

            var page = new LUContentPage(true)
            {
                Title = "Master",

                Content = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Children =
                    {
                        new StackLayout()
                        {
                            BackgroundColor = PulsarStyle.MainBackgroundColor,
                            Orientation = StackOrientation.Vertical,
                            Spacing = 0,
                            Children =
                            {
                                new StackLayout() {
                                    Orientation = StackOrientation.Vertical,
                                    VerticalOptions = LayoutOptions.Start,
                                    BackgroundColor = PulsarStyle.MasterPageBackgroundColor,
                                    Spacing = 0,
                                    Children = {
                                        title
                                    }
                                },
                                listView,
                                new StackLayout()
                                {
                                    Spacing = 0,
                                    Orientation = StackOrientation.Vertical,
                                    VerticalOptions = LayoutOptions.Center,
                                    BackgroundColor = PulsarStyle.MasterPageBackgroundColor,
                                    HeightRequest = 42,
                                    Children =
                                    {
                                        ContextSwitchButton
                                    }
                                }
                            }
                        },
                        new BoxView()
                        {
                            WidthRequest = 2,
                            BackgroundColor = PulsarStyle.MainTextColor
                        },
                    }

                }
            };

            if (DetailPVM.GetType() == typeof(ObjectDetailPageViewModel))
            {
                _inRelatedEnabled = false;
            }


            return page;
        }

        private Action tapActionForCell(LUListView listView, LUViewCell cell, bool inRelated)
        {
            return (inRelated) ?
                    () => { 
                        var args = new SelectedItemChangedEventArgs(cell.BindingContext);
                        Master_RelatedListSelected(listView, args);
                    } :
                    () => {
                        var args = new SelectedItemChangedEventArgs(cell.BindingContext);
                        Master_DetailSectionSelected(listView, args);
                    };
        }

        void Master_DetailSectionSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var section = (IDictionary<string, string>)e.SelectedItem;

            DetailPVM.SelectedSection = section["label"];
            MasterPresented = false;

            var lv = (ListView)sender;
            lv.SelectedItem = null;
        }

        void Master_RelatedListSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            _inRelatedEnabled = true;
            var section = (IDictionary<string, string>)e.SelectedItem;

            SelectedRelatedListIndex = RelatedSections.IndexOf(section);

            DetailPage = DetailPageForObject();

            var lv = (ListView)sender;
            lv.SelectedItem = null;

            MasterPresented = false;
        }

        private void ShowObjectDetail()
        {
            _inRelatedEnabled = false;
            DetailPage = DetailPageForObject();

            MasterPresented = false;
        }

        public async Task NavigateToRelatedList(string relationship = null)
        {
            // prerequisites for navigation
            _inRelatedEnabled = true;
            MasterPage = await Hlp.MainThreadActionAsync(() => {
                var masterPageForObject = MasterPageForObject();
                return masterPageForObject;
            });

            SelectedRelatedListIndex = 0;

            if (relationship != null)
            {
                int listIndex = 0;
                var sections = RelatedSections;
                foreach (var section in sections)
                {
                    ErrorUtil.LUAssert(section.ContainsKey("relationship"), "Assertion failure");
                    if (section["relationship"] == relationship)
                    {
                        SelectedRelatedListIndex = listIndex;
                        break;
                    }

                    listIndex++;
                }
            }

            // do the navigation
            MasterPresented = false;
            _inRelatedEnabled = true;

            DetailPage = await Hlp.MainThreadActionAsync(() => {
                var detailPageForObject = DetailPageForObject();
                return detailPageForObject;
            });

        }

        private void ContextSwitchButton_Clicked(object sender, EventArgs e)
        {
            MasterPresented = false;
            _inRelatedEnabled = false;

            MasterPage = MasterPageForObject();
            DetailPage = DetailPageForObject();
        }

        public void ReloadMasterPage()
        {
            _relatedLists = null;
            _relatedSections = null;
            MasterPage = MasterPageForObject();
        }

        #endregion

        private void setCurrentNavTitle()
        {
            var navCategory = InRelated ? ": " +  RelatedPVM.Label : "";
            NavTitle =  DetailPVM.NavTitle + navCategory;
        }

        #region Product Chaining

        private bool _shouldSkipSetting;

        public async Task<bool> SwitchToRelatedProductsAndCreateProduct()
        {
            if (_objectType != "Opportunity")
            {
                log.Error("Product Chaining: object type is not Opportunity (" + _objectType + ")");
                return false;
            }

            if (RelatedSections == null || RelatedSections.Where((dict) => RelatedSectionIsProductsLists(dict)).ToList().Count != 1)
            {
                log.Error("Product Chaining: Products list (OpportunityLineItem) not found in Opportunity related lists");
                return false;
            }

            await NavigateToRelatedList("OpportunityLineItems");

            if (!(DetailPage is RelatedListPage))
            {
                log.Error("Product Chaining: Detail Page was not a related list");
                return false;
            }

            var rlpage = (RelatedListPage)DetailPage;
            rlpage.AddNewButtonPressed();

            return true;
        }

        private bool RelatedSectionIsProductsLists(IDictionary<string, string> relatedSection)
        {
            if (relatedSection.TryGetValue("relationship", out string relationship))
            {
                var isProductsList = (relationship == "OpportunityLineItems");

                return isProductsList;
            }

            return false;
        }
        #endregion

    }
}
