/*
 * Builds one row of a comment list: a header with the author name and the creation date, the
 * comment text, a thin divider and a row with a Like button and a likes label. The base cell calls
 * createHorizontalLayout or createVerticalLayout with the row's field dictionary, and both produce
 * the same stack. createHorizontalLayout stores the row's Id so that the Like button's handler can
 * send it to ChatterUtil.likeChatterItem. A static flag gives successively constructed cells
 * alternating background shades.
 */
using Garnovia;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;
using System.Reactive.Linq;
using Acr.UserDialogs;

namespace xpulsar.ListViews
{
    class ChatterCommentCell : ObjectListCell
    {
        /// <summary>
        /// Set by the list page's item template to the feed item that owns the comments; nothing in
        /// this class reads it.
        /// </summary>
        public string ParentFeedItemId;
        /// <summary>
        /// Set from the row's "Id" field during layout and used by the Like handler.
        /// </summary>
        public string CommentItemId;
        /// <summary>
        /// Static, so it is shared by every cell of this type on every page and flips once per
        /// construction. Rows are therefore shaded by the order in which cells are built, not by
        /// their list position.
        /// </summary>
        static bool hasDarkerBackground = false;
        public ChatterCommentCell(LUDisposable parentDisposable) : base(parentDisposable)
        {
            // Set the background color of the cells.
            BackgroundColor = hasDarkerBackground ? ViewUtil.JustAShadeDarker(Setting.Instance.MainBackgroundColor) : Setting.Instance.MainBackgroundColor;
            // Flip after use so that the next cell gets the other shade. For example, cells built
            // first, second and third get the normal, darker and normal color.
            hasDarkerBackground = !hasDarkerBackground;
        }

        async void likeButton_Clicked(object sender, EventArgs e)
        {
            // Without an Id there is nothing to like, so the click is only logged.
            if (CommentItemId == null)
            {
                log.Warn("ChatterListCell:likeButton_Clicked - Item has no Id.");
                return;
            }
            await ChatterUtil.likeChatterItem(CommentItemId);
        }


        /// <summary>
        /// The order of the children added below is the visual order from top to bottom. The
        /// divider reads BackgroundColor, which was set in the constructor, so its shade follows
        /// this cell's shade.
        /// </summary>
        protected override View createHorizontalLayout(IDictionary<string, string> dict)
        {
            // When the Id value is null, CommentItemId keeps any value it already had.
            if (dict["Id"] != null)
            {
                CommentItemId = dict["Id"];
            }

            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Vertical,                
            };
            View feedInfoView  = createFeedInfoView(dict);
            View bodyView   = createBodyView(dict);
            View divider= createDividingLine();
            View actionItemView = createActionItemRow(dict);
            sl.Children.Add(feedInfoView);
            sl.Children.Add(bodyView);            
            sl.Children.Add(divider);
            sl.Children.Add(actionItemView);

            return sl;
        }

        /// <summary>
        /// Portrait and landscape share the same stack.
        /// </summary>
        protected override View createVerticalLayout(IDictionary<string, string> dict)
        {
            // By default, return the same layout in portrait as we do in landscape.
            return createHorizontalLayout(dict);
        }

        /// <summary>
        /// Wraps the title and date column in a horizontal stack.
        /// </summary>
        View createFeedInfoView(IDictionary<string, string> itemData)
        {
            StackLayout userLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,                
            };

            View titleDateView = createTitleDateView(itemData);
            userLayout.Children.Add(titleDateView);
            return userLayout;
        }

        private View createBodyView(IDictionary<string, string> itemData)
        {
            // The left padding of 50 indents the comment text under the header.
            ContentView cv = new ContentView
            {
                Padding = new Thickness(50, 10, 0, 0),
            };

            // Shows the comment's CommentBody field at a fixed height of 60.
            LULabel tv = new LULabel
            {
                HeightRequest = 60,
                Text = itemData["CommentBody"],
                TextColor = Setting.Instance.MainTextColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            cv.Content = tv;


            return cv;
        }

        private View createDividingLine()
        {
            // A one-unit-high box acts as a rule one shade darker than this cell's background.
            BoxView divider = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = ViewUtil.JustAShadeDarker(BackgroundColor)
            };
            return divider; 
        }

        private View createActionItemRow(IDictionary<string, string> itemData)
        {
            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };

            // ParentDisposable ties the button to this cell's lifetime.
            LUButton likeButton = new LUButton
            {
                ParentDisposable = this,
                Text = Resources.AppResources.ChatterCommentCell_createActionItemRow_Like,
                TextColor = Setting.Instance.PulsarBlueColor,
                HeightRequest = 60,
                WidthRequest=150,
                Image = App.ImageDirectory + "LikeButton.png",
                BorderWidth = 0,
                BorderColor = Color.Transparent,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            likeButton.Clicked += likeButton_Clicked;
            // Registers removal of the handler so that disposing the cell detaches it from the
            // button.
            this.AddDisposable(() => likeButton.Clicked -= likeButton_Clicked);

            // The expander fills the space between the button and the label, which pushes the
            // label to the far side of the row.
            View expander1 = ViewUtil.CreateToolbarExpanderView();

            // The label text is the fixed "0" followed by the localized likes text and does not
            // read any field of the row.
            LULabel commentButton = new LULabel
            {
                Text = "0 " + Resources.AppResources.Likes,
                TextColor = Setting.Instance.MainTextColor,
                BackgroundColor = Color.Transparent,
                HeightRequest = 60,
                WidthRequest=150,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            sl.Children.Add(likeButton);
            sl.Children.Add(expander1 );
            sl.Children.Add(commentButton);

            return sl;
        }

        View createUserImageView(IDictionary<string, string> itemData)
        {
            // Looks up the author's SmallPhotoUrl through CreatedById and turns it into an
            // authenticated URL.
            string fileUrl = SFObjectDataUtil.GetStringFromObject(itemData["CreatedById"], "SmallPhotoUrl");
            fileUrl = App.currentSession.AuthenticatedUrlStringForSFDCLinkString(fileUrl);
            ImageSource imgSource = null;
            if (fileUrl != null)
            {
                // If the string is not a valid absolute URI, smallPhotoUri stays null and the
                // image has no source.
                Uri.TryCreate(fileUrl, UriKind.Absolute, out Uri smallPhotoUri);
                imgSource = smallPhotoUri != null ? ImageSource.FromUri(smallPhotoUri) : null;
            }
            Image img = new Image
            {
                HeightRequest = 45,
                WidthRequest = 45,
                Source = imgSource
            };
            return img;
        }

        /// <summary>
        /// Stacks the author title above the creation date.
        /// </summary>
        View createTitleDateView(IDictionary<string,string> itemData)
        {
            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
            };

            View titleView = createTitleView(itemData);
            View dateView = createDateView(itemData);
            sl.Children.Add(titleView);
            sl.Children.Add(dateView);

            return sl;
        }

        View createTitleView(IDictionary<string, string> itemData)
        {
            string titleString = getTitleString(itemData);
            LULabel titleLabel = new LULabel
            {
                HeightRequest = 25,
                Text = titleString,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Setting.Instance.labelTextColor

            };
            return titleLabel;
        }

        View createDateView(IDictionary<string, string> itemData)
        {
            LULabel dateLabel;

            // Formats CreatedDate with DateUtil, passing false as the second argument.
            dateLabel = new LULabel
            {
                HeightRequest = 20,
                Text = DateUtil.getPrettyDateTimeFromSalesforceDateTime(itemData["CreatedDate"], false),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Setting.Instance.labelTextColor

            };
            return dateLabel;
        }

        /// <summary>
        /// Uses the author name found through CreatedById, or the Unknown resource when no name is
        /// found. Null is returned only when the resulting text is empty.
        /// </summary>
        string getTitleString(IDictionary<string,string> dict)
        {
            string userName = SFObjectDataUtil.GetStringFromObject(dict["CreatedById"], "Name");
            string titleString = "";
            if (userName!=null)
            {
                titleString = titleString + userName;
            }
            else
            {
                titleString = titleString + Resources.AppResources.Unknown;
            }
            if (titleString.Length > 0)
            {
                return titleString;
            }
            return null;
        }
    }
}
