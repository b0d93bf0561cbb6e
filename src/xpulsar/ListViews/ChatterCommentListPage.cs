/*
 * Shows the comments on one feed item. A fixed header at the top presents the feed item itself,
 * with its author, date, body, a Like button and its like count. Below it is a list whose rows are
 * ChatterCommentCell instances. The view model, which must be a ChatterCommentListPageViewModel,
 * supplies the parent item's fields, the list's field settings and the bound ListDataSource.
 * DrawLayout rebuilds the page from scratch and then loads the first list view, so the bound list
 * exists before its data arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Util;
using System.Reactive.Linq;
using System.Collections;
using Acr.UserDialogs;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using xpulsar.CustomRenderedControls;
using Device = Xamarin.Forms.Device;
using AlphaChiTech.Virtualization;
using AlphaChiTech;

namespace xpulsar.ListViews
{
    class ChatterCommentListPage : ChatterListPage
    {
        /// <summary>
        /// Casts the view model to the comment view model, so passing any other type throws. The
        /// navigation title becomes the parent's Name, then " - ", then the localized Comments
        /// text.
        /// </summary>
        public ChatterCommentListPage(IObjectListPageViewModel viewModel, bool showNavigationBar = true) : base(viewModel, showNavigationBar)
        {
            popUpTitle = global::Resources.AppResources.Comment;
            ChatterCommentListPageViewModel vm = (ChatterCommentListPageViewModel)viewModel;
            string parentName = SFObjectDataUtil.GetStringFromObject(vm.ParentId, "Name");
            viewModel.NavTitle = parentName + " - " + global::Resources.AppResources.Comments;
        }
        protected override async Task DrawLayout()
        {
            // Clearing first lets DrawLayout run again without stacking duplicate views.
            MainLayout.Children.Clear();
            ChatterCommentListPageViewModel vm = (ChatterCommentListPageViewModel)_viewModel;
            View navToolbarView;

            // The toolbar uses ContextNavTitle, while the constructor set NavTitle.
            navToolbarView = GetStandardNavigationToolbar(this, _viewModel.ContextNavTitle);

            // Instead of the result list header, use a formatted ListView header.
            View staticHeader = createStaticFeedItemInfoView(vm.parentData);
            View mainListView = CreateMainListView();

            MainLayout.Children.Add(navToolbarView);

            MainLayout.Children.Add(staticHeader);

            // The list view is always created but is added to the page only when list views are
            // enabled and a list view list exists.
            if (vm.ListViewsEnabled && vm.GetListViewList() != null)
                MainLayout.Children.Add(mainListView);

            _bottomToolbar = new BottomToolbar();
            _bottomToolbar.StyleId = "BOTTOM_TOOLBAR";
            AddBottomToolbarItems(_bottomToolbar);
            MainLayout.Children.Add(_bottomToolbar);

            // Loads list view index 0 after the layout is in place, so the data reaches the
            // already-bound ListView.
            await vm.LoadListViewIndex(0, null);
        }

        /// <summary>
        /// Likes the parent feed item, not a comment. Comments are liked from each cell's own
        /// button.
        /// </summary>
        async void likeButton_Clicked(object sender, EventArgs e)
        {
            if (((ChatterCommentListPageViewModel)_viewModel).FeedItemId == null)
            {
                log.Warn("ChatterListCell:likeButton_Clicked - Item has no Id.");
                return;
            }
            await ChatterUtil.likeChatterItem(((ChatterCommentListPageViewModel)_viewModel).FeedItemId);
        }

        /// <summary>
        /// Puts the feed item header, body, divider and action row on a white background, with
        /// padding of 10 on each side and 20 at the top.
        /// </summary>
        private View createStaticFeedItemInfoView(IDictionary<string, string> itemData)
        {
            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 20, 10, 0),
            };

            View headerView = createHeaderRow(itemData);
            View bodyView = createBodyView(itemData);
            View divider = createDividingLine();
            View actionItemView = createActionItemRow(itemData);
            sl.Children.Add(headerView);
            sl.Children.Add(bodyView);
            sl.Children.Add(divider);
            sl.Children.Add(actionItemView);

            return sl;
        }

        /// <summary>
        /// Places the name and date column in a horizontal row.
        /// </summary>
        View createHeaderRow(IDictionary<string, string> itemData)
        {
            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };

            View titleDateView = createNameDateView(itemData);
            sl.Children.Add(titleDateView);
            return sl;
        }

        private View createNameDateView(IDictionary<string, string> itemData)
        {
            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
            };

            View titleView = createNameView(itemData);
            View dateView = createDateView(itemData);
            sl.Children.Add(titleView);
            sl.Children.Add(dateView);

            return sl;
        }

        /// <summary>
        /// Falls back to the Unknown resource when the author lookup through CreatedById gives null
        /// or an empty string.
        /// </summary>
        View createNameView(IDictionary<string, string> itemData)
        {
            string userName = SFObjectDataUtil.GetStringFromObject(itemData["CreatedById"], "Name");
            if (userName == null || userName.Length == 0)
                userName = global::Resources.AppResources.Unknown;

            LULabel titleLabel = new LULabel
            {
                HeightRequest = 30,
                Text = userName,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Setting.Instance.labelTextColor

            };
            return titleLabel;
        }

        /// <summary>
        /// Same date formatting as the comment cells, but with a taller label of 25.
        /// </summary>
        View createDateView(IDictionary<string, string> itemData)
        {
            LULabel dateLabel;

            dateLabel = new LULabel
            {
                HeightRequest = 25,
                Text = DateUtil.getPrettyDateTimeFromSalesforceDateTime(itemData["CreatedDate"], false),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Setting.Instance.labelTextColor

            };
            return dateLabel;
        }

        /// <summary>
        /// Reads the feed item's "Body" field, whereas comment cells read "CommentBody".
        /// </summary>
        private View createBodyView(IDictionary<string, string> itemData)
        {
            ContentView cv = new ContentView
            {
                Padding = new Thickness(50, 10, 0, 0),
            };

            LULabel tv = new LULabel
            {
                HeightRequest = 60,
                Text = itemData["Body"],
                TextColor = Setting.Instance.MainTextColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            cv.Content = tv;


            return cv;
        }
        /// <summary>
        /// The header rule uses the main text color, while cell dividers use a darker shade of the
        /// cell background.
        /// </summary>
        private View createDividingLine()
        {
            BoxView divider = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Setting.Instance.MainTextColor
            };
            return divider;
        }

        private View createActionItemRow(IDictionary<string, string> itemData)
        {
            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };

            LUButton likeButton = new LUButton
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.ChatterCommentCell_createActionItemRow_Like,
                TextColor = Setting.Instance.PulsarBlueColor,
                HeightRequest = 60,
                WidthRequest = 150,
                Image = App.ImageDirectory + "LikeButton.png",
                BorderWidth = 0,
                BorderColor = Color.Transparent,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            likeButton.Clicked += likeButton_Clicked;
            // The handler is detached when the page is disposed.
            this.AddDisposable(() => likeButton.Clicked -= likeButton_Clicked);

            View expander1 = ViewUtil.CreateToolbarExpanderView();

            // Joins the parent's LikeCount with the localized likes text. For example, a LikeCount
            // of "3" gives "3", a space and that text. A null LikeCount leaves only the space and
            // the text, because C# concatenation treats null as empty.
            LULabel likeLabel = new LULabel
            {
                Text = itemData["LikeCount"] + " " + global::Resources.AppResources.Likes,
                TextColor = Setting.Instance.MainTextColor,
                HeightRequest = 60,
                WidthRequest = 150,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            sl.Children.Add(likeButton);
            sl.Children.Add(expander1);
            sl.Children.Add(likeLabel);
            return sl;
        }

        /// <summary>
        /// Separators are hidden because each cell draws its own divider. BindingContext is the
        /// view model, which lets the ItemsSource binding at the end resolve "ListDataSource".
        /// </summary>
        protected override ListView CreateMainListView()
        {
            LUListView listView = new LUListView()
            {
                HasUnevenRows = true,
                SeparatorColor = Setting.Instance.labelTextColor,
                SeparatorVisibility = SeparatorVisibility.None,
                BindingContext = _viewModel,
                BackgroundColor = Color.White,
            };

            ChatterCommentListPageViewModel vm = (ChatterCommentListPageViewModel)_viewModel;

            // These values are read once, when the list is created, and every cell built later by
            // the template shares them.
            SFObjectInfo objectInfo = vm.ObjectInfo;
            List<string> fieldNames = vm.ListFields;
            List<string> fieldLabels = vm.ListLabels;
            bool isMultiSelect = vm.IsMultiSelect;
            string parentFeedItemId = vm.FeedItemId;

            // The template runs once per cell the ListView creates. SelectedItems and PageWidth
            // are read at that moment rather than captured in advance.
            listView.ItemTemplate = new DataTemplate(() =>
            {
                ChatterCommentCell ccp = new ChatterCommentCell(this);
                ccp.objectInfo = objectInfo;
                ccp.fieldNames = fieldNames;
                ccp.fieldLabels = fieldLabels;
                ccp.selectedItems = vm.SelectedItems;
                ccp.IsMultiSelect = isMultiSelect;
                ccp._listViewWidth = PageWidth;
                ccp.ParentFeedItemId = parentFeedItemId;

                // TapActionForCell gives each cell the page's tap handling for this list.
                ccp.TapAction = TapActionForCell(listView, ccp);
                vm.ObjectInfo.isDeleteable();
                return ccp;
            });

            listView.SetBinding(ListView.ItemsSourceProperty, "ListDataSource");

            return listView;
        }
    }
}
