/*
 * Shows one feed item as a list row. When the row's binding context becomes a string dictionary,
 * the cell fetches that item's attachments and reads its shared link. createHorizontalLayout then
 * stacks these parts from top to bottom: author and parent title with the date, the body, an
 * optional attachment scroller, an optional link row, a divider, and a like and count row.
 * Attachment taps from the scroller come back through this cell's IRemoveItemResponder methods and
 * go on to itemResponder, which the owning page sets. Each event handler attached here is paired
 * with an AddDisposable call that detaches it when the cell is disposed.
 */
using System;
using System.Collections.Generic;
using NodaTime;
using NodaTime.Text;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;
using xpulsar.Views;
using xpulsar.Views.Chatter;

namespace xpulsar.ListViews
{
    internal class ChatterListCell : ObjectListCell, IRemoveItemResponder
    {
        /// <summary>
        /// Target for attachment taps and removals forwarded from the scroller; while it is null
        /// they are dropped.
        /// </summary>
        public IRemoveItemResponder itemResponder;
        /// <summary>
        /// Shared link of the bound item; a link row is added only when this is non-null and
        /// non-empty.
        /// </summary>
        string _linkUrl = null;
        /// <summary>
        /// Attachments fetched for the bound item; when null or empty, no attachment row is built.
        /// </summary>
        List<AttachmentItem> attachments;
        LabeledScroller _attachmentScroller;
        /// <summary>
        /// Static, so one toggle is shared by every cell created in the process, across all lists,
        /// and it flips once per construction.
        /// </summary>
        static bool hasDarkerBackground;

        public ChatterListCell(LUDisposable parentDisposable) : base(parentDisposable)
        {
            // Cells take alternating shades in the order they are constructed: the first gets the
            // plain main background, the second a shade darker, the third plain again.
            BackgroundColor = hasDarkerBackground ? ViewUtil.JustAShadeDarker(Setting.Instance.MainBackgroundColor) : Setting.Instance.MainBackgroundColor;
            hasDarkerBackground = !hasDarkerBackground;
        }

        protected async override void OnBindingContextChanged()
        {
            // Any context that is not a string dictionary skips the fetch and goes straight to the
            // base handler.
            var dict = this.BindingContext as IDictionary<string, string>;
            if (dict != null)
            {
                // The indexer throws KeyNotFoundException if the item has no "Id" key, and the
                // same holds for "LinkUrl" below.
                var fetchedAttachments = await ChatterUtil.AttachmentsForChatterId(dict["Id"]);
                // The cell may be rebound to another item while the fetch is awaited. In that case
                // this stale result is discarded, and the base handler is left to the later change
                // that rebound it.
                if (!ReferenceEquals(this.BindingContext, dict))
                {
                    return;
                }
                attachments = fetchedAttachments;
                _linkUrl = dict["LinkUrl"];
            }
            // Runs after attachments and _linkUrl are assigned, so whatever the base does for the
            // new context sees this item's data.
            base.OnBindingContextChanged();
        }

        private async void likeButton_Clicked(object sender, EventArgs e)
        {
            var dict = this.BindingContext as IDictionary<string, string>;
            string id = null;
            if (dict != null)
            {
                // TryGetValue leaves id null when the key is missing, and the check below then
                // catches it.
                dict.TryGetValue("Id", out id);
            }
            if (id == null)
            {
                ErrorUtil.LUAssert(false);
                log.Warn("ChatterListCell:likeButton_Clicked - Item has no BindingContext/Id");
                return;
            }
            // Only sends the like; this cell does not update the like count it shows.
            await ChatterUtil.likeChatterItem(id);
        }

        public void ItemTapped(IDisplayableItem item)
        {
            // Relays a tap from the attachment scroller, which registers this cell as its
            // RemoveItemResponder in createAttachmentRow.
            if(itemResponder != null)
            {
                itemResponder.ItemTapped(item);
            }
        }

        public void ItemRemoved(IDisplayableItem item)
        {
            if (itemResponder != null)
            {
                itemResponder.ItemRemoved(item);
            }
        }

        /// <summary>
        /// The sections are stacked vertically despite the method name, and createVerticalLayout
        /// reuses this method, so both orientations look the same.
        /// </summary>
        protected override View createHorizontalLayout(IDictionary<string, string> dict)
        {
            StackLayout sl = new StackLayout()
            {
                Orientation = StackOrientation.Vertical
            };
            var feedInfoView = createFeedInfoView(dict);
            var bodyView = createBodyView(dict);
            View attachmentRow = attachments == null || attachments.Count == 0 ? null : createAttachmentRow();
            // The link row is built whenever the link is non-null, but it is added only if the
            // link is also non-empty.
            View linkRow = _linkUrl == null ? null : createLinkView();
            var dividingLine = createDividingLine();
            var actionItems = createActionItemRow(dict);
            sl.Children.Add(feedInfoView);
            sl.Children.Add(bodyView);
            if(attachmentRow != null)
            {
                sl.Children.Add(attachmentRow);
            }
            if (_linkUrl != null && _linkUrl.Length > 0)
            {
                sl.Children.Add(linkRow);
            }
            sl.Children.Add(dividingLine);
            sl.Children.Add(actionItems);
            return sl;
        }

        protected override View createVerticalLayout(IDictionary<string, string> dict)
        {
            // Same layout for both orientations.
            return createHorizontalLayout(dict);
        }

        View createLinkView()
        {
            // The 50-unit left padding matches the body and the attachment row, so these sections
            // line up under the title.
            var sl = new StackLayout()
            {
                HeightRequest = 50,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(50, 0, 0, 0)
            };
            var labelText = Resources.AppResources.ChatterListCell_createLinkView_Shared_Link;
            labelText = labelText + ":";
            var lbl = new LULabel()
            {
                Text = labelText,
                TextColor = Setting.Instance.MainTextColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            var linkLabel = new LULabel()
            {
                Text = _linkUrl,
                IsUnderlined = true,
                TextColor = Setting.Instance.colorForLinks,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            var tapRecognizer = new TapGestureRecognizer();
            tapRecognizer.Tapped += Link_Tapped;
            // Registers the unsubscription with the cell's disposables so that disposing the cell
            // detaches the handler.
            this.AddDisposable(() => tapRecognizer.Tapped -= Link_Tapped);
            linkLabel.GestureRecognizers.Add(tapRecognizer);
            sl.Children.Add(lbl);
            sl.Children.Add(linkLabel);
            return sl;
        }

        async void Link_Tapped(object sender, EventArgs e)
        {
            // PageForLabelTap may return null, in which case nothing is pushed.
            var linkPage = await ViewUtil.PageForLabelTap(null, "url", _linkUrl);
            if (linkPage != null)
            {
                // Only a WebPage gets the fixed web title; any other page type is pushed as
                // returned.
                if (linkPage is WebPage)
                {
                    var webPage = (WebPage)linkPage;
                    webPage.WebPageTitle = Resources.AppResources.ChatterListCell_Link_Tapped_WEB;
                }
                await Navigation.LUNavigation.PushAsync(linkPage);
            }
        }

        View createFeedInfoView(IDictionary<string, string> itemData)
        {
            var sl = new StackLayout() {Orientation = StackOrientation.Horizontal};
            View userImageView = null;
            View titleView = createTitleDateView(itemData);
            if (userImageView != null)
            {
                sl.Children.Add(userImageView);
            }
            sl.Children.Add(titleView);
            return sl;
        }

        View createSpacerView()
        {
            var bv = new BoxView()
            {
                HeightRequest = 10
            };
            return bv;
        }

        View createBodyView(IDictionary<string, string> itemData)
        {
            // Indented 50 units on the left to line up with the attachment and link rows.
            var contentView = new ContentView() { Padding = new Thickness(50, 10, 0, 0)};
            var text = new LULabel()
            {
                HeightRequest = 60,
                Text = itemData["Body"],
                TextColor = Setting.Instance.MainTextColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            contentView.Content = text;
            return contentView;
        }

        View createAttachmentRow()
        {
            var sl = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(50, 0, 0, 0)
            };
            var labelText = Resources.AppResources.ChatterListCell_createAttachmentRow_Attachments;
            labelText = labelText + ":";
            // Replaces any earlier scroller reference each time the layout is rebuilt.
            _attachmentScroller = new LabeledScroller(this, labelText);
            // Read-only, because this cell's ItemRemoved only forwards and deletes nothing.
            _attachmentScroller.IsEditable = false;
            _attachmentScroller.RemoveItemResponder = this;
            // Generic lists are invariant, so List<AttachmentItem> cannot be passed where a
            // List<IDisplayableItem> is expected; the items are copied one by one instead.
            var uncastAttachments = new List<IDisplayableItem>();
            foreach(var attachment in attachments)
            {
                uncastAttachments.Add((IDisplayableItem)attachment);
            }
            // Items must be set before RefreshItemCells so the refresh builds cells for this
            // item's attachments.
            _attachmentScroller.UpdateItems(uncastAttachments);
            _attachmentScroller.RefreshItemCells();
            sl.Children.Add(_attachmentScroller);
            return sl;
        }

        View createDividingLine()
        {
            var div = new BoxView()
            {
                HeightRequest = 1,
                BackgroundColor = ViewUtil.JustAShadeDarker(BackgroundColor)
            };
            return div;
        }

        View createActionItemRow(IDictionary<string, string> itemData)
        {
            var sl = new StackLayout() { Orientation = StackOrientation.Horizontal };
            View toolBar = null;
            var likeButton = new LUButton()
            {
                ParentDisposable = this,
                Text = Resources.AppResources.ChatterCommentCell_createActionItemRow_Like,
                TextColor = Setting.Instance.PulsarBlueColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                BackgroundColor = Color.White,
                HeightRequest = 60,
                WidthRequest = 150,
                Image = (FileImageSource)(App.ImageDirectory + "LikeButton.png")
            };
            likeButton.Clicked += likeButton_Clicked;
            // Detaches the click handler when the cell is disposed.
            this.AddDisposable(() => likeButton.Clicked -= likeButton_Clicked);
            toolBar = ViewUtil.CreateToolbarExpanderView();

            var commentLikes = new LULabel()
            {
                Text = itemData["LikeCount"] + " " + Resources.AppResources.Likes,
                TextColor = Setting.Instance.MainTextColor,
                BackgroundColor = Color.Transparent,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HeightRequest = 60,
                WidthRequest = 150
            };
            var commentComments = new LULabel()
            {
                Text = itemData["CommentCount"] + " " + Resources.AppResources.Comments,
                TextColor = Setting.Instance.MainTextColor,
                BackgroundColor = Color.Transparent,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HeightRequest = 60,
                WidthRequest = 230
            };
            sl.Children.Add(likeButton);
            sl.Children.Add(toolBar);
            sl.Children.Add(commentLikes);
            sl.Children.Add(commentComments);
            return sl;
        }

        View createUserImageView(IDictionary<string, string> itemData)
        {
            var link = SFObjectDataUtil.GetStringFromObject(itemData["CreatedById"], "SmallPhotoUrl");
            link = App.currentSession.AuthenticatedUrlStringForSFDCLinkString(link);
            ImageSource source = null;
            if (link != null)
            {
                Uri linkUri;
                Uri.TryCreate(link, UriKind.Absolute, out linkUri);
                source = linkUri != null ? ImageSource.FromUri(linkUri) : null;
            }
            var image = new Image()
            {
                HeightRequest = 45,
                WidthRequest = 45,
                Source = source,
            };
            return image;
        }

        View createTitleDateView(IDictionary<string, string> itemData)
        {
            var sl = new StackLayout()
            {
                Orientation = StackOrientation.Vertical
            };
            // The title sits above the date in a vertical stack.
            var tv = createTitleView(itemData);
            var dv = createDateView(itemData);
            sl.Children.Add(tv);
            sl.Children.Add(dv);
            return sl;
        }

        View createTitleView(IDictionary<string, string> itemData)
        {
            var titleString = getTitleString(itemData);
            var view = new LULabel()
            {
                HeightRequest = 30,
                Text = titleString,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Setting.Instance.MainTextColor
            };
            return view;
        }

        View createDateView(IDictionary<string, string> itemData)
        {
            var date = new LULabel()
            {
                HeightRequest = 20,
                Text = DateUtil.getPrettyDateTimeFromSalesforceDateTime(itemData["CreatedDate"], false),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Setting.Instance.labelTextColor
            };
            return date;
        }

        /// <summary>
        /// Joins the creator's name and the parent's name with " - ": names U and P give "U - P",
        /// only one name gives that name alone, and neither gives null rather than an empty string.
        /// </summary>
        string getTitleString(IDictionary<string, string> dict)
        {
            // Both lookups use the indexer, so a missing "CreatedById" or "ParentId" key throws
            // before any text is built.
            var userNameString = SFObjectDataUtil.GetStringFromObject(dict["CreatedById"], "Name");
            var parentName = SFObjectDataUtil.GetStringFromObject(dict["ParentId"], "Name");
            var result = "";
            if (userNameString != null)
            {
                result += userNameString;
            }

            if (parentName != null)
            {
                if (result.Length > 0)
                {
                    result += " - ";
                }
                result += parentName;
            }
            return result.Length > 0 ? result : null;
        }


    }


}
