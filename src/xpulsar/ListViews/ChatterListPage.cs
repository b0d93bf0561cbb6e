/*
 * Lists the feed items of one parent record. Each row is a ChatterListCell whose itemResponder is
 * this page. Tapping a row opens a comment list for that feed item, and tapping an attachment
 * inside a row downloads the file and opens a viewer. The add button shows a popup that creates
 * either a post or a comment, chosen by popUpTitle, and then reloads the list. Each user action
 * runs inside AcquireLockAsync and is bracketed by ActivityPopup.Show and Hide.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Util;
using xpulsar.Views;
using xpulsar.CustomRenderedControls;
using xpulsar.Views.Chatter;

namespace xpulsar.ListViews
{
    internal class ChatterListPage : ObjectListPage, IRemoveItemResponder
    {
        /// <summary>
        /// AddNewButton_Clicked compares this with the Post resource: a match creates a feed post,
        /// and any other value takes the comment path.
        /// </summary>
        protected string popUpTitle;
        public ChatterListPage(IObjectListPageViewModel viewModel, bool showNavigationBar = true) : base(viewModel, showNavigationBar)
        {
            popUpTitle = global::Resources.AppResources.Post;
            _hasSearchBar = false;
            _shouldShowFilterList = false;
            // The cast throws InvalidCastException unless the view model is a
            // ChatterListPageViewModel; the navigation title becomes the parent name, " - ", and
            // the localized Feed word.
            var parentName = SFObjectDataUtil.GetStringFromObject(((ChatterListPageViewModel)viewModel).ParentId, "Name");
            _viewModel.NavTitle = parentName + " - " + global::Resources.AppResources.Feed;
        }

        protected override ListView CreateMainListView()
        {
            var listView = new LUListView()
            {
                HasUnevenRows = true,
                SeparatorColor = Setting.Instance.labelTextColor,
                SeparatorVisibility = SeparatorVisibility.None,
                BindingContext = _viewModel,
                RowHeight = -1
            };
            listView.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new ChatterListCell(this)
                {
                    objectInfo = _viewModel.ObjectInfo,
                    fieldNames = _viewModel.ListFields,
                    fieldLabels = _viewModel.ListLabels,
                    selectedItems = _viewModel.SelectedItems,
                    IsMultiSelect = _viewModel.IsMultiSelect,
                    _listViewWidth = PageWidth,
                    itemResponder = this
                };
                cell.TapAction = TapActionForCell(listView, cell);
                return cell;
            });
            // Rows come from the view model's ListDataSource property, which the page's
            // BindingContext supplies.
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ListDataSource", BindingMode.Default);
            return listView;
        }

        /// <summary>
        /// The listView argument is not used; every tap goes to handleCellTapped.
        /// </summary>
        protected override Action TapActionForCell(ListView listView, LUViewCell cell)
        {
            Action tapAction = () =>
            {
                handleCellTapped(cell);
            };
            return tapAction;
        }

        /// <summary>
        /// Attachments in rows are read-only, so removals need no handling here.
        /// </summary>
        public void ItemRemoved(IDisplayableItem item)
        {
            //no-op
        }

        public async void ItemTapped(IDisplayableItem item)
        {
            await this.AcquireLockAsync(async () =>
            {
                await ActivityPopup.Show(global::Resources.AppResources.ChatterListPage_ItemTapped_Preparing_attachment___);
                var docSub = App.currentSession.DocSub;
                // The cast throws InvalidCastException for any item that is not an AttachmentItem.
                var attachment = (AttachmentItem)item;
                var ec = new Garnovia.ErrorContainer();
                var response = new Garnovia.Response();
                var contentItem = SFObjectDataUtil.GetStringFromObject(attachment.RecordId, "ContentDocumentId");
                var ext = SFObjectDataUtil.GetStringFromObject(attachment.RecordId, "FileExtension");
                var chatterLinkString = await ChatterUtil.getChatterAttachmentUrl(attachment.FeedEntityId);
                string linkStr = chatterLinkString;
                linkStr = ViewUtil.UrlForAttachmentLink(linkStr);
                // The download runs on a worker thread, and the viewer is pushed back on the main
                // thread because navigation must happen there.
                await Task.Run(async () => {
                    string filePathTaken;
                    // The saved file name is the attachment name, a dot and the extension; for
                    // example, name "report" and extension "pdf" give "report.pdf".
                    var downloadResult = (Garnovia.SfResult_t)App.currentSession.SfSub.downloadAttachment(ec, attachment.RecordId, linkStr, attachment.Name + "." + ext, out filePathTaken);
                    var viewer = await DocumentUtil.fileViewer(filePathTaken, null);
                    // BeginInvokeOnMainThread does not wait, so the Hide below can run before the
                    // viewer finishes pushing.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await xpulsar.Navigation.LUNavigation.PushAsync(viewer);
                    });
                });
                await ActivityPopup.Hide();
            });
        }

        protected async void handleCellTapped(LUViewCell cell)
        {
            // Comment cells are ignored, so tapping a comment does not open another comment list.
            if (cell is ChatterCommentCell)
            {
                return;
            }
            else //get feed comments
            {
                await this.AcquireLockAsync(async () =>
                {
                    await ActivityPopup.Show(global::Resources.AppResources.ObjectDetailPage_GetChatterButton_Preparing_Layout___);
                    var commentlistViewModel = new ChatterCommentListPageViewModel("FeedComment");
                    commentlistViewModel.ParentId = ((ChatterListPageViewModel)_viewModel).ParentId;
                    commentlistViewModel.parentData = cell.BindingContext as IDictionary<string, string>;
                    // The popup is hidden before the early return, because it was shown above and
                    // nothing else would hide it.
                    if (commentlistViewModel.parentData == null)
                    {
                        ErrorUtil.LUAssert(false);
                        log.Warn("Cannot tap on cell without correct BindingContext ... please try again");
                        await ActivityPopup.Hide();
                        return;
                    }
                    string feedId = "";
                    // TryGetValue sets feedId to null when "Id" is missing, and the assertion
                    // below flags that.
                    commentlistViewModel.parentData.TryGetValue("Id", out feedId);
                    ErrorUtil.LUAssert(!string.IsNullOrWhiteSpace(feedId));
                    commentlistViewModel.FeedItemId = feedId;
                    var commentListPage = new ChatterCommentListPage(commentlistViewModel);
                    await xpulsar.Navigation.LUNavigation.PushAsync(commentListPage);
                    await ActivityPopup.Hide();
                });
            }
        }

        /// <summary>
        /// Feed rows have no header row.
        /// </summary>
        protected override bool shouldAddHeaderRow()
        {
            return false;
        }

        protected override async Task DrawLayout()
        {
            await base.DrawLayout();
            // Loads list view index 0 after the base layout is drawn, which fills ListDataSource
            // for the bound list.
            await ((ChatterListPageViewModel)_viewModel).LoadListViewIndex(0);
            return;
        }

        protected async override void AddNewButton_Clicked(object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                await ActivityPopup.Show(global::Resources.AppResources.ObjectDetailPage_GetChatterButton_Preparing_Layout___);
                var popupToCreateChatter = new CreateChatterPopup(this, popUpTitle);
                EventHandler<EventArgs> popupCancel = (object popupSender, EventArgs eventArgs) =>
                {
                    HidePopup();
                };
                popupToCreateChatter.CancelButton_Clicked += popupCancel;
                // Each handler attached to the popup is paired with a disposable that detaches it
                // when the popup is disposed.
                popupToCreateChatter.AddDisposable(() => popupToCreateChatter.CancelButton_Clicked -= popupCancel);

                EventHandler<EventArgs> popupSubmit = async (object popupSender, EventArgs eventArgs) =>
                {
                    // The input popup is closed first so the saving indicator is not hidden behind
                    // it.
                    HidePopup();
                    await ActivityPopup.Show(global::Resources.AppResources.AttachmentDialog_Save_Saving___);
                    var popup = (CreateChatterPopup)popupSender;
                    var item = new ChatterItem();
                    item.Text = popup.TextBody();
                    item.Mentions = popup.Mentions();
                    string subjectId;
                    // A post is attached to the page's parent record as its subject.
                    if(popUpTitle == global::Resources.AppResources.Post)
                    {
                        var viewModel = (ChatterListPageViewModel)_viewModel;
                        subjectId = viewModel.ParentId;
                        item.SubjectId = subjectId;
                        if (await ChatterUtil.createChatterItem(item))
                        {
                            // The list is reloaded only if creation succeeds; on failure the
                            // indicator is hidden and the list stays as it was.
                            await viewModel.LoadListViewIndex(0);
                        }
                    }
                    else //comment
                    {
                        // The comment path requires a ChatterCommentListPageViewModel and throws
                        // InvalidCastException otherwise; it links the comment to FeedItemId
                        // through ParentFeedId.
                        var viewModel = (ChatterCommentListPageViewModel)_viewModel;
                        subjectId = viewModel.ParentId;
                        item.SubjectId = subjectId;
                        item.ParentFeedId = viewModel.FeedItemId;
                        if (await ChatterUtil.createChatterComment(item))
                        {
                            await viewModel.LoadListViewIndex(0);
                        }
                    }
                    await ActivityPopup.Hide();
                };
                popupToCreateChatter.SubmitButton_Clicked += popupSubmit;
                popupToCreateChatter.AddDisposable(() => popupToCreateChatter.SubmitButton_Clicked -= popupSubmit);

                await ShowModalPopup(popupToCreateChatter);
                await ActivityPopup.Hide();

            });
        }
    }
}
