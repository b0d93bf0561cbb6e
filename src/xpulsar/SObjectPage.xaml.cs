/*
 * Hosts the detail view of one record inside a pull-to-refresh page and turns the view model's
 * events into navigation, popups and record actions. The constructor subscribes one handler to
 * each model event and registers the matching removals with the model, so disposing the model
 * detaches the page. Most handlers run inside AcquireLock or AcquireLockAsync, show a busy popup
 * or hud while awaiting model work, then push or pop pages through LUNavigation. Handlers whose
 * work may change the record set ShouldRefreshOnAppearing, and OnAppearing then runs RefreshPage
 * to reload related lists, record data, field views and header labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NodaTime;
using Plugin.Media.Abstractions;
using Refractored.XamForms.PullToRefresh;
using Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.CustomRenderedControls;
using xpulsar.ListViews;
using xpulsar.Models;
using xpulsar.Navigation;
using xpulsar.UIHelpers;
using xpulsar.Util;
using xpulsar.Views.Controls;
using xpulsar.XAMLControls;

namespace xpulsar
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SObjectPage : SObjectBasePage, IMessageObserver
	{
	    /// <summary>
	    /// Reference to the XAML pull-to-refresh layout, assigned once right after
	    /// InitializeComponent.
	    /// </summary>
	    private PullToRefreshLayout pullToRefreshLayout;
	    /// <summary>
	    /// Set after a lightning action, a link page push, a successful document open or a
	    /// related-record create. OnAppearing reads it to run RefreshPage, and RefreshRelatedList
	    /// clears it again.
	    /// </summary>
	    public bool ShouldRefreshOnAppearing;

        /// <summary>
        /// Raised by both back paths, after the pop and after AfterDismissAction has been invoked.
        /// </summary>
        public event EventHandler PageDismissed;
        
        /// <summary>
        /// Wires the model's events before the XAML is built, then hands the XAML layouts to the
        /// base class before FinalizeBaseInitialization runs.
        /// </summary>
        public SObjectPage(SObjectViewModel model) : base(model)
        {
            // Each subscription here has a matching removal in the disposable registered below. A
            // new event needs both halves, or the model's handler list keeps pointing at this page
            // after disposal.
            model.ShowEditModeEvent += ShowEditModeHandler;
            model.BackButtonEvent += BackButtonAction;
            model.HomeButtonEvent += HomeButton_Tapped;
            model.LightningButtonEvent += Model_LightningButtonEvent;
            model.CustomButtonEvent += CustomButton_Tapped;
            model.CustomLinkEvent += CustomLink_Tapped;
            model.BarcodeScannerButtonEvent += BarcodeScannerButton_Tapped;
            model.SignatureCaptureButtonEvent += SignatureCaptureButton_Tapped;
            model.DocumentButtonEvent += DocumentButton_Tapped;
            model.ChatterButtonEvent += ChatterButton_Tapped;
            model.ActivityButtonEvent += ActivityButton_Tapped;
            model.RelatedListBottomToolbarCreateEvent += RelatedListCreate_Tapped;
            model.RelatedObjectSelectedEvent += RelatedObjectSelectedHandler;
            model.RTFLabelTappedEvent += RTF_LabelTapped;
            model.DeleteRelatedObjectEvent += DeleteRelatedObjectHandler;
            model.ObjectLinkEvent += NavigateToObject;
            model.LinkEvent += LinkHandler;
            model.LaunchDocumentEvent += LaunchDocumentHandler;

            // The model runs this on disposal. The list must mirror the subscriptions above one
            // for one.
            model.AddDisposable(() =>
            {
                model.ShowEditModeEvent -= ShowEditModeHandler;
                model.BackButtonEvent -= BackButtonAction;
                model.HomeButtonEvent -= HomeButton_Tapped;
                model.LightningButtonEvent -= Model_LightningButtonEvent;
                model.CustomButtonEvent -= CustomButton_Tapped;
                model.CustomLinkEvent -= CustomLink_Tapped;
                model.BarcodeScannerButtonEvent -= BarcodeScannerButton_Tapped;
                model.SignatureCaptureButtonEvent -= SignatureCaptureButton_Tapped;
                model.DocumentButtonEvent -= DocumentButton_Tapped;
                model.ChatterButtonEvent -= ChatterButton_Tapped;
                model.ActivityButtonEvent -= ActivityButton_Tapped;
                model.RelatedListBottomToolbarCreateEvent -= RelatedListCreate_Tapped;
                model.RelatedObjectSelectedEvent -= RelatedObjectSelectedHandler;
                model.RTFLabelTappedEvent -= RTF_LabelTapped;
                model.DeleteRelatedObjectEvent -= DeleteRelatedObjectHandler;
                model.ObjectLinkEvent -= NavigateToObject;
                model.LinkEvent -= LinkHandler;
                model.LaunchDocumentEvent -= LaunchDocumentHandler;
            });

            // The XAML-named members read below, such as P2RLayout and XamlAbLayout, are only set
            // once InitializeComponent has run.
            InitializeComponent();
            pullToRefreshLayout = P2RLayout;

            // The base class must have both layouts before FinalizeBaseInitialization is called.
            AbLayout = XamlAbLayout;
            RelLayout = XamlRelLayout;
            FinalizeBaseInitialization();

            // Ties both XAML subviews to the model's lifetime through ParentDisposable.
            XamlSObjectContentContainerView.ParentDisposable = model;
            XamlSObjectNavigationBarView.ParentDisposable = model;
        }

        /// <summary>
        /// Reloading the page costs time, so it only happens when a handler has flagged a change.
        /// The selected related list is reloaded every time, because its cached rows would
        /// otherwise stay stale after returning from another page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The binding context must be an SObjectViewModel here, since model is read below
            // without a null check.
            var model = BindingContext as SObjectViewModel;
            //Reloading the layout file causes long load times, so lets only do it if something actually changed.
            if (ShouldRefreshOnAppearing)
            {
                await RefreshPage();
            }
            // Related list is cached meaning data won't refresh if navigated away from and back to
            if (model.IsShowingRelatedList) {
                var relatedListViewModel = model.SelectedRelatedList;
                relatedListViewModel?.LoadRelatedObjects();
            }
        }

        /// <summary>
        /// Drops the cached related lists on the super model so that RefreshRelatedLists rebuilds
        /// them, then clears the refresh flag. It does nothing when no SObjectViewModel is bound.
        /// </summary>
        public void RefreshRelatedList()
        {
            var model = BindingContext as SObjectViewModel;
            if (model == null) { return; }

            model.SuperModel.RelatedLists = null;
            model.RefreshRelatedLists();
            // Because RefreshPage calls this method, a full refresh also resets the flag.
            ShouldRefreshOnAppearing = false;
        }

        /// <summary>
        /// Reloads in a fixed order: related lists, record data, field views, then header labels.
        /// The field and header updates come after LoadSObjectData completes so that they read the
        /// newly loaded values.
        /// </summary>
        public async Task RefreshPage()
        {
            var model = BindingContext as SObjectViewModel;

            RefreshRelatedList();

            await model.DetailViewModel.LoadSObjectData();
            // The field refresh is raised with an empty name set and plain EventArgs, and only
            // after the data load has finished.
            model.OnRefreshFields(new HashSet<string>(), new EventArgs());

            HeaderView.HeaderDetailView.UpdateLabelViews();

        }

        /// <summary>
        /// Lets the model adjust to the new orientation before the base layout pass. The
        /// null-conditional call skips this when no SObjectViewModel is bound.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            var model = BindingContext as SObjectViewModel;
            model?.UpdateForOrientation();

            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// Shows the busy popup, prepares the edit page on a worker task, then pushes it and hides
        /// the popup. The TaskCompletionSource carries the prepared page out of Task.Run, or null
        /// when editing is refused; a null result skips the push but the popup is still hidden.
        /// </summary>
        private async void ShowEditModeHandler(object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                await ShowActivityPopUp();

                var getEditPage = new TaskCompletionSource<SObjectEditPage>();
                await Task.Run(async () =>
                {
                    var model = BindingContext as SObjectViewModel;
                    // OnDisplayFieldTapped decides whether editing may go ahead. Its Result is
                    // read synchronously, so this worker thread blocks until the task completes.
                    var clockOnMenuTask = model.SuperModel.DetailPVM.OnDisplayFieldTapped();

                    if (clockOnMenuTask.Result == false ||
                        clockOnMenuTask.IsCanceled ||
                        clockOnMenuTask.IsFaulted)
                    {
                        getEditPage.SetResult(null);
                        return;
                    }

                    // The edit page is built from a copy made by DuplicateForMode for the edit
                    // layout, wrapped in a new SObjectViewModel, and not from this page's display
                    // model.
                    var splitModelForEdit = await model.SuperModel.DuplicateForMode(SFLayoutMode.LayoutModeEdit);
                    var vmModelForEdit = await SObjectViewModel.CreateNew(splitModelForEdit);
                    var editPage = await SObjectEditPage.CreateNew(vmModelForEdit);

                    // When the record is deleted from the edit page, this page's OnSObjectDeleted
                    // handler pops the top page.
                    editPage.SObjectDeleted += OnSObjectDeleted;

                    getEditPage.SetResult(editPage);
                });

                var editPage = await getEditPage.Task;
                if (editPage != null) {
                    // The push happens outside Task.Run, after the completion source's task has
                    // been awaited.
                    await LUNavigation.PushAsync(editPage);
                }

                await HideActivityPopUp();
            });
        }

        /// <summary>
        /// Asks for one confirmation covering all selected rows, then deletes each row through a
        /// display-mode detail model built for that record and removes it from the list on success.
        /// For example, with 3 rows the confirm text is formatted with 3. If the user declines, the
        /// loop deletes nothing and only the final clear runs.
        /// </summary>
        protected async void DeleteRelatedObjectHandler(SObjectViewModel parentModel, DeleteRelatedObjectEventArgs args)
        {
            bool deleteResponse = await ErrorUtil.ShowConfirmAsync(
                AppResources.Delete,
                string.Format(AppResources.AreYouSureDeleteItems,
                              args.ModelsToDelete.Count));

            var listToDeleteFrom = args.ListToDeleteFrom;
            foreach (var objectToDelete in args.ModelsToDelete)
            {
                var parentModelDict = objectToDelete.ParentModel;
                if (deleteResponse)
                {
                    var errorContainer = new Garnovia.ErrorContainer();
                    string objectId = parentModelDict["Id"];

                    // A row with no Id shows an alert and returns from the whole handler. Rows
                    // after it are not processed and ItemsToDelete is not cleared.
                    if (objectId == null || objectId.Length == 0)
                    {
                        await ErrorUtil.ShowAlertAsync(
                            AppResources.Delete,
                            AppResources.ListPage_deleteCell_Something_went_wrong__Deletion_was_cancelled_);
                        return;
                    }

                    SFObjectInfo objectInfo;
                    // A row whose Id maps to no known object type is skipped without any message.
                    if (SFObjectInfo.GetSFObjectInfoForId(objectId, out objectInfo))
                    {
                        // Each delete goes through that record's own detail page model, so
                        // DeleteButtonPressedAsync runs as it would from the record's page.
                        var splitModel = await ObjectSplitPageViewModel.Factory(objectInfo.ObjectType, objectId,
                            SFLayoutMode.LayoutModeDisplay);

                        var odpvm = splitModel.DetailPVM;

                        await ActivityPopup.Show(AppResources.ObjectDetailPage_DeleteButton_Clicked_Deleting___);

                        bool resp = await odpvm.DeleteButtonPressedAsync();
                        if (resp)
                        {
                            // The row leaves RelatedListDataSource, and so the visible list, only
                            // after the delete reports success.
                            listToDeleteFrom.RelatedListDataSource.Remove(objectToDelete);
                            log.Info("Record Deleted (" + objectId + ")");
                        }
                        else if (!odpvm.BeforeDeleteValidationAlertAlreadyShown)
                        {
                            // This alert is shown only if the delete logic has not already shown
                            // its own validation alert, so the user sees a single message.
                            await ErrorUtil.ShowAlertAsync(
                                AppResources.Delete,
                                AppResources.ListPage_deleteCell_Something_went_wrong__Deletion_was_cancelled_);
                        }

                        // The deleting popup is shown and hidden once for each row that has a
                        // known type.
                        await ActivityPopup.Hide();
                    }
                }
            }

            // Clears the parent model's selection after the loop, whether or not the user
            // confirmed.
            parentModel.ItemsToDelete.Clear();            
        }

        /// <summary>
        /// Opens the record behind a tapped related row. A SelectedItem that is not a
        /// RelatedObjectViewModel, such as null, returns before the popup is shown.
        /// </summary>
        protected async void RelatedObjectSelectedHandler(
            object sender,
            SelectedItemChangedEventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                var relatedObjectViewModel = e.SelectedItem as RelatedObjectViewModel;
                if (relatedObjectViewModel == null) { return; }

                await ActivityPopup.Show(AppResources.ObjectDetailPage_DrawLayout_Opening___);

                string objectId;
                SFObjectInfo objectInfo;
                // Both an Id in the row's data and a known object type for that Id are needed.
                // Otherwise nothing is pushed and the popup is simply hidden.
                if (relatedObjectViewModel.ParentModel.TryGetValue("Id", out objectId) &&
                    SFObjectInfo.GetSFObjectInfoForId(objectId, out objectInfo)
                )
                {
                    // Opens the record in display mode.
                    Page page = await ViewUtil.DetailPageForObject(objectId, null, SFLayoutMode.LayoutModeDisplay);
                    if (page != null) {
                        await LUNavigation.PushAsync(page);
                    }
                }

                await ActivityPopup.Hide();
            });
        }

        /// <summary>
        /// Rebinds the page to the given model.
        /// </summary>
        protected void OnSObjectSave(SObjectViewModel model)
        {
            BindingContext = model;
        }

        /// <summary>
        /// Pops the top page of the stack without animation.
        /// </summary>
        protected async void OnSObjectDeleted()
        {
            await LUNavigation.PopAsync(false);
        }

        /// <summary>
        /// Handles a tap on a rich text label in two steps. It first installs a callback that opens
        /// this record's edit page, then lets the layout util handle the link. The callback returns
        /// the new edit model's LayoutUtilInstance, so the tap handler can carry on in the edit
        /// layout.
        /// </summary>
        private async void RTF_LabelTapped(SObjectComponentView rtfComponent, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                var model = rtfComponent.BindingContext as SObjectComponentModel;

                // A component with no link string ignores the tap.
                if (rtfComponent.LinkString != null) {

                    ErrorUtil.LUAssert(rtfComponent.LinkString.IndexOf("RichTextField://") == 0);

                    var superModel = model.SuperModel;
                    // RTFFieldBeginEdit is replaced on every tap, so the most recently tapped
                    // component's model decides which record is edited.
                    model.ParentViewModel.LayoutUtilInstance.RTFFieldBeginEdit = async () =>
                                                                                {
                                                                                    await ActivityPopup.Show(AppResources.ObjectDetailPage_DrawLayout_Opening___);

                                                                                    var editPVM = model.ParentViewModel as SObjectViewModel;
                                                                                    var sObjDetailViewModelForEdit =
                                                                                        await
                                                                                            editPVM.SuperModel
                                                                                                .DuplicateForMode(
                                                                                                    SFLayoutMode.LayoutModeEdit);
                                                                                    var svm =
                                                                                        await
                                                                                            SObjectViewModel
                                                                                                .CreateNew(
                                                                                                    sObjDetailViewModelForEdit);

                                                                                    var page = await SObjectEditPage.CreateNew(svm);

                                                                                    await LUNavigation.PushAsync(page);

                                                                                    await ActivityPopup.Hide();

                                                                                    return svm.LayoutUtilInstance;
                                                                                };
                    // The handler is awaited inside the lock, so the lock is held until it
                    // finishes.
                    await model.ParentViewModel.LayoutUtilInstance
                               .RichTextLabelTapHandler(superModel, rtfComponent.LinkString);
                }
            });
        }

        /// <summary>
        /// Returns true so the platform does not handle the back press itself. The pop runs on a
        /// background task marshalled to the main thread, and AfterDismissAction and PageDismissed
        /// are raised from that task once the pop completes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            Task.Run(async () => {
                await Hlp.MainThreadActionAsync(async () => {
                    await LUNavigation.PopAsync(false);
                });
                this.AfterDismissAction?.Invoke(false, null);
                this.PageDismissed?.Invoke(this, EventArgs.Empty);
            });
            return true;
        }

        /// <summary>
        /// Toolbar back: pops without animation, then raises the dismissal callbacks in the same
        /// order as the hardware back path.
        /// </summary>
        protected async void BackButtonAction(object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                await LUNavigation.PopAsync(false);
                AfterDismissAction?.Invoke(false, null);
                PageDismissed?.Invoke(this, EventArgs.Empty);
            });
        }
        
        /// <summary>
        /// Keeps popping, with animation, while the navigation stack of the app's top page holds
        /// more than one page.
        /// </summary>
        protected void HomeButton_Tapped(object sender, EventArgs e)
        {
            this.AcquireLock(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var currTopChainPage = App.CurrentApp.GetTopPage();
                    var pageStack = currTopChainPage?.Navigation?.NavigationStack;

                    while (pageStack != null && pageStack.Count > 1)
                    {
                        await LUNavigation.PopAsync(true);
                    }
                });
                // This runs as soon as the main-thread work is queued, not after the pops finish,
                // because BeginInvokeOnMainThread does not wait.
                AfterDismissAction?.Invoke(false, null);
            });
        }

        /// <summary>
        /// Builds an action sheet from each lightning menu item's label, maps the chosen label back
        /// to its position and runs that action. The page is then flagged for refresh. A null menu
        /// list returns before any sheet is shown.
        /// </summary>
        protected async void Model_LightningButtonEvent(object model, EventArgs e)
        {
            var viewModel = model as SObjectViewModel;
            var lbaMenuitems = await viewModel.LightningMenuItems();


            var lbaLabels = lbaMenuitems?.Select(menuItem => menuItem["label"])?.ToList();
            if (lbaLabels == null) { return; }

            // The sheet has an empty title and no cancel or destructive button. A null choice is
            // treated the same as Cancel.
            var choice = await DisplayActionSheet("", null, null, lbaLabels.ToArray());
            if (choice == null || choice == AppResources.Cancel)
            {
                return;
            }

            // Labels are in menu order, so the index selects the matching action. If two items
            // share a label, IndexOf picks the first, so [A, B, A] with the third chosen runs
            // index 0.
            var index = lbaLabels.IndexOf(choice);
            if (index != -1) {
                await viewModel.ExecuteLightningMenuAction(index);
                ShouldRefreshOnAppearing = true;
            }
        }

        /// <summary>
        /// Uses the same label-to-index pattern for custom buttons. A result that reports a deleted
        /// record pops this page. Any other result, including null, reloads the page through
        /// RefreshPage.
        /// </summary>
        protected async void CustomButton_Tapped(object model, EventArgs e)
        {
            var viewModel = model as SObjectViewModel;
            var customButtonLabelList = viewModel.SuperModel.DetailPVM.CustomButtonLabelList();

            var choice = await DisplayActionSheet("", null, null, customButtonLabelList.ToArray());
            if (choice == null || choice == AppResources.Cancel)
            {
                return;
            }

            var index = customButtonLabelList.IndexOf(choice);
            if (index != -1)
            {
                var result = await viewModel.SuperModel.DetailPVM.CustomButtonExecuteAction(index);
                if (result?.DidDeleteObject == true)
                {
                    await Hlp.MainThreadActionAsync(async () =>
                    {
                        await LUNavigation.PopAsync(false);
                    });
                }
                else
                {
                    await RefreshPage();
                }
            }
        }

        /// <summary>
        /// Turns the chosen custom link into a URL. Record values are substituted into the link,
        /// SFDC links are then turned into authenticated URLs by the session, and plain http URLs
        /// go to the external URL handler if one is registered. Any other URL opens in an in-app
        /// WebPage.
        /// </summary>
        protected async void CustomLink_Tapped(object model, EventArgs e)
        {
            var viewModel = model as SObjectViewModel;
            var customLinkLabelList = viewModel.SuperModel.DetailPVM.CustomLinkLabelList();

            var choice = await DisplayActionSheet("", null, null, customLinkLabelList.ToArray());
            if (choice == null || choice == AppResources.Cancel)
            {
                return;
            }
            
            var index = customLinkLabelList.IndexOf(choice);
            if (index != -1)
            {
                var customLinkAction = viewModel.SuperModel.DetailPVM.CustomLinkExecuteAction(index);
                var linkString = customLinkAction.LinkAction;
                bool isSFDCLink = SFDCUtil.IsSFDCLink(linkString);

                // Only non-SFDC links have their substituted values encoded; SFDC links are passed
                // on to AuthenticatedUrlStringForSFDCLinkString instead.
                bool requiresEncoding = !isSFDCLink;

                linkString = SFObjectDataUtil.UrlStringWithValuesReplacedBySObject(linkString, viewModel.ObjectModel.SObjectType, viewModel.ObjectModel.SObjectId, requiresEncoding);

                if (isSFDCLink)
                {
                    linkString = App.currentSession.AuthenticatedUrlStringForSFDCLinkString(linkString);
                }

                // ToLower makes the test case-insensitive, so HTTP: also matches. An https: URL
                // does not start with http: and so stays in the app.
                if (linkString.ToLower().StartsWith("http:"))
                {
                    log.Warn("FORCING url "+ linkString + " to launch in external browser because it's HTTP!");
                    var externalUrlHandler = DependencyService.Get<IExternalUrlHandler>();
                    if (externalUrlHandler != null)
                    {
                        externalUrlHandler.LaunchUrl(linkString);
                    }
                }
                else 
                {
                    var page = new WebPage(linkString);
                    await Hlp.MainThreadActionAsync(async () =>
                    {
                        await LUNavigation.PushAsync(page);
                    });
                }
            }
        }

        /// <summary>
        /// Receives the sync-done message subscribed in RefreshButton_TappedAsync and hides the hud
        /// if one exists.
        /// </summary>
        public void syncFinished(UserSession s)
        {
            log.Info("Sync done!");
            ViewUtil.HideHudIfExists();
        }

        /// <summary>
        /// Receives the sync start and update messages, and does nothing with them.
        /// </summary>
        public void syncProgress(UserSession s)
        {
        }

        /// <summary>
        /// Starts a sync of just this record. The page subscribes to sync start, update and done
        /// messages, builds single-object SyncArgs rooted at the record's Id, shows a hud and
        /// starts the background sync. syncFinished hides the hud when the done message arrives.
        /// </summary>
        protected async void RefreshButton_TappedAsync(object model, EventArgs e)
        {
            var viewModel = model as SObjectViewModel;            
            var objectDetailPageViewModel = viewModel.SuperModel.DetailPVM as ObjectDetailPageViewModel;

            log.Info("Single Object Sync Requested");

            this.Subscribe<UserSession>(Setting.NOTIF_SYNC_DONE, syncFinished);
            this.Subscribe<UserSession>(Setting.NOTIF_SYNC_STARTED, syncProgress);
            this.Subscribe<UserSession>(Setting.NOTIF_SYNC_UPDATE, syncProgress);

            //Do the proper sync
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;

            var sa = new Garnovia.SyncArgs();
            // The args are set up for a single-object sync first, and the root Id is set
            // afterwards.
            sa.initializeForSingleObjectSync();

            sa.rootObjectId = objectDetailPageViewModel.SObjectId;

            var syncDescription = "(single object sync)";
                
            log.Info("Manual sync requested " + syncDescription);

            var hud = await ViewUtil.ShowHudIfPossible("Syncing...", null);
            // Called after the hud has been awaited, so the hud is on screen before the sync
            // starts. Completion is reported through NOTIF_SYNC_DONE.
            App.currentSession.SyncInBackgroundIfPossible(sa);
        }

        /// <summary>
        /// Opens a document for this record. With exactly one document button it opens that one
        /// without asking; otherwise the user picks from an action sheet. The record's Id is passed
        /// to OpenDocument as ref_id.
        /// </summary>
        protected async void DocumentButton_Tapped(object model, EventArgs e)
        {
            var viewModel = model as SObjectViewModel;            
            var _viewModel = viewModel.SuperModel.DetailPVM as ObjectDetailPageViewModel;
            var documentButtonLabelList = _viewModel.DocumentButtonLabelList();
            
            await this.AcquireLockAsync(async () =>
            {
                var arrayLabels = documentButtonLabelList.ToArray();
                int index;
                if (arrayLabels.Length == 1)
                {
                     index = 0;
                }
                else   
                {
                    var choice = await DisplayActionSheet(AppResources.Open + "…", null, null, arrayLabels);
                    if (choice == null || choice == AppResources.Cancel)
                    {
                        return;
                    }

                    // An unmatched choice gives -1, which the check below skips.
                    index = documentButtonLabelList.IndexOf(choice);
                }

                if (index >= 0)
                {
                    var action = _viewModel.DocumentButtonExecuteAction(index);

                    var parameters = new Dictionary<string, string>();
                    parameters.Add("ref_id", _viewModel.SObjectId);

                    await OpenDocument(action, parameters);
                }
            });

        }

        /// <summary>
        /// Opens a document requested through the model's LaunchDocumentEvent, using the caller's
        /// parameters. Unlike the button path, this one takes no lock.
        /// </summary>
        protected async void LaunchDocumentHandler(DocumentButtonAction action, Dictionary<string, string> parameters, EventArgs e)
        {
            await OpenDocument(action, parameters);
        }

        /// <summary>
        /// Shows a hud titled with the document title, or an empty title when it has none, and
        /// feeds progress into it while DocumentUtil opens the document. The hud is hidden when
        /// opening finishes. Failure shows an error alert; success flags the page for refresh on
        /// return.
        /// </summary>
        private async Task OpenDocument(DocumentButtonAction action, Dictionary<string, string> parameters)
        {
            var hud = await ViewUtil.ShowHudIfPossible(action.DocumentTitle ?? "", null);
            // Each progress update is posted to the main thread before the hud is touched. When no
            // hud could be shown, the updates do nothing.
            Action<double> progress = pctdone =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (hud != null)
                    {
                        await hud.UpdateProgress(pctdone);
                    }

                });
            };
            bool success = await DocumentUtil.OpenDocument(action, parameters, progress);

            if (hud != null)
            {
                await hud.Hide();
            }

            if (!success)
            {
                await DisplayAlert(AppResources.Error, AppResources.ErrorDocSyncFailure, AppResources.OK);
            }
            else
            {
                ShouldRefreshOnAppearing = true;
            }
        }

        /// <summary>
        /// Pushes the barcode scanner page that the detail page model provides, inside the lock.
        /// </summary>
        protected async void BarcodeScannerButton_Tapped(object model, EventArgs e)
        {
            var viewModel = model as SObjectViewModel;            
            var _viewModel = viewModel.SuperModel.DetailPVM as ObjectDetailPageViewModel;
            
            await this.AcquireLockAsync(async () =>
            {
                var barcodeScannerPage = _viewModel.GetBarcodeScannerPage();

                await LUNavigation.PushAsync(barcodeScannerPage);
            });
        }

        /// <summary>
        /// If the settings hold a before-signature script for this object type and record type, the
        /// script runs first. The capture page is shown only when the script's result validates,
        /// and a null result counts as not validated. A blank or whitespace setting skips the
        /// check.
        /// </summary>
        protected async void SignatureCaptureButton_Tapped(object model, EventArgs e)
        {
            var viewModel = model as SObjectViewModel;
            var _viewModel = viewModel.SuperModel.DetailPVM as ObjectDetailPageViewModel;
            
            await this.AcquireLockAsync(async () =>
            {
                var okToShow = true;

                var beforeSignatureCapturePSL = Setting.Instance
                    .GetBeforeSignatureCapturePSLForSObjectTypeAndRecordTypeId(_viewModel.SObjectType,
                        _viewModel.RecordTypeId);
                if (!string.IsNullOrWhiteSpace(beforeSignatureCapturePSL))
                {
                    var psl = new PSL(_viewModel);
                    var pslResult = await psl.Execute(beforeSignatureCapturePSL,
                                                      AppResources
                                                          .ObjectDetailPage_GetSignatureCaptureButton_Before_Add_Signature,
                                                      null, null, null);
                    okToShow = pslResult?.IsValidated ?? false;
                }

                if (okToShow) {
                    var signatureCapturePage = new SignatureCapturePage(_viewModel);
                    await LUNavigation.PushAsync(signatureCapturePage);
                }
            });
        }

        /// <summary>
        /// Opens the FeedItem chatter list for this record. The page is built and pushed on the
        /// main thread, and the hud is hidden after the push if one was shown.
        /// </summary>
        protected async void ChatterButton_Tapped(object model, EventArgs e)
        {
            var viewModel = model as SObjectViewModel;            
            var _viewModel = viewModel.SuperModel.DetailPVM as ObjectDetailPageViewModel;

            await this.AcquireLockAsync(async () =>
            {
                var hud = await ViewUtil.ShowHudIfPossible(AppResources.ObjectDetailPage_GetChatterButton_Preparing_Layout___);

                var chatterListViewModel = new ChatterListPageViewModel("FeedItem")
                {
                    ParentId = _viewModel.SObjectId
                };
                await Hlp.MainThreadActionAsync(async () =>
                {
                    Page page = new ChatterListPage(chatterListViewModel, true);
                    if (page != null)
                    {
                        await LUNavigation.PushAsync(page);
                    }
                    if (hud != null)
                    {
                        await hud.Hide();
                    }
                });
            });
        }

        /// <summary>
        /// Builds the add-attachment popup. If the model's creatable items include Attachment, each
        /// supported option with a command becomes a button followed by a divider. When exactly one
        /// option exists, its command runs at once and no popup appears. Otherwise the popup shows
        /// a not-supported label.
        /// </summary>
        protected async void ActivityButton_Tapped(object model, EventArgs e)
        {
            var viewModel = model as SObjectViewModel;            
            var _viewModel = viewModel.SuperModel.DetailPVM as ObjectDetailPageViewModel;

            var menuStack = new StackLayout {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(15),
                Spacing = 8
            };

            var creatableItems = viewModel.StandardCreatableItems();

            if (creatableItems.Contains("Attachment"))
            {
                // Passes false here, while the related-list path passes whether
                // ContentDocumentLink is creatable.
                List<KeyValuePair<string, string>> optionList = await AttachmentUtil.GetSupportedAttachmentOptions(false);

                bool hasSingleOption = optionList.Count == 1;
                for (int i = 0; i < optionList.Count; i++)
                {
                    var option = optionList[i];
                    var optionName = option.Key;

                    cLabelButton item = new cLabelButton
                    {
                        Text = optionName,
                        FontSize = 20,
                        AutomationId = $"PopupChoice:{optionName}"
                    };

                    var cmd = AttachmentUtil.GetCommandForAttachOption(option.Value, PopupList,
                                                                  _viewModel.SObjectId, _viewModel.SObjectType, _viewModel.RecordTypeId);

                    // Options without a command are left out of the menu.
                    if (cmd != null)
                    {
                        item.Clicked = cmd;

                        if (hasSingleOption)
                        {
                            cmd.Execute(null);
                            // we are done, do not create the menu
                            return;
                        }

                        menuStack.Children.Add(item);
                        menuStack.Children.Add(new cHorizontalLine());
                    }
                }
            }
            else
            {
                menuStack.Children.Add(new LULabel
                {
                    Text = AppResources.SObjectPage_ActivityButton_Tapped_Not_Supported,
                    TextColor = Cst.COLOR_TEXT_FG,
                    FontSize = 20,
                    VerticalTextAlignment = TextAlignment.Center
                });
            }


            // Reached only when the single-option shortcut has not already returned.
            await PopupList.ShowMenu(menuStack, AppResources.AddAttachment);
        }


        /// <summary>
        /// Creates a related record from the related list toolbar. With no choices it logs and
        /// stops; with one it creates directly; with several it shows a popup menu. The page is
        /// flagged for refresh in the last two cases.
        /// </summary>
        protected async void RelatedListCreate_Tapped(object sender, EventArgs e)
        {
            if (BindingContext == null) { return; }

            await this.AcquireLockAsync(async () =>
            {
                var objectLabelToType = await CreateableObjectLabelToTypeList();

                if (objectLabelToType.Count == 0)
                {
                    log.Warn("RelatedListCreate_Tapped: no createable objects available");
                    return;
                }

                if (objectLabelToType.Count == 1)
                {
                    await AddNewObjectWithSelectedObjectType(objectLabelToType[0].Value);
                }
                else
                {
                    var objectLabelList = CreateAddMenu(objectLabelToType);

                    await PopupList.ShowMenu(objectLabelList, AppResources.Add);
                }

                ShouldRefreshOnAppearing = true;
            });
        }

        /// <summary>
        /// Opens the record with the given Id using the default page options, behind the opening
        /// popup.
        /// </summary>
        protected async void NavigateToObject(string objectId, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                await ActivityPopup.Show(AppResources.ObjectDetailPage_DrawLayout_Opening___);

                Page page = await ViewUtil.DetailPageForObject(objectId, null);
                if (page != null) {
                    await LUNavigation.PushAsync(page);
                }

                await ActivityPopup.Hide();
            });
        }

        /// <summary>
        /// Asks the detail page model for a page that matches a tapped field link. When one comes
        /// back it is pushed and the page is flagged for refresh.
        /// </summary>
        protected async void LinkHandler(SFLayoutFieldInfo info, string linkString, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                var viewModel = BindingContext as SObjectViewModel;

                await ActivityPopup.Show(AppResources.ObjectDetailPage_DrawLayout_Opening___);

                var page = await viewModel.SuperModel.DetailPVM.PageForLabelTap(info, linkString);
                if (page != null)
                {
                    await LUNavigation.PushAsync(page);
                    ShouldRefreshOnAppearing = true;
                }

                await ActivityPopup.Hide();
            });
        }


        /// <summary>
        /// Lists label and type pairs for what can be created from the selected related list. Each
        /// createable object type is added under its label. Attachment and ContentDocumentLink are
        /// not listed themselves; instead they cause the attachment options to be appended, with
        /// linked-document support only when ContentDocumentLink is createable. For example,
        /// createable types Task and Attachment give the Task entry followed by the options
        /// requested with false.
        /// </summary>
        public async Task<List<KeyValuePair<string, string>>> CreateableObjectLabelToTypeList()
        {
            var parentModel = BindingContext as SObjectViewModel;
            var relatedListModel = parentModel.SelectedRelatedList;
            var ViewModel = relatedListModel.SuperModel;

            var creatableItems = ViewModel.ObjectInfo.ObjectTypes;
            var objectLabelToTypeList = new List<KeyValuePair<String, String>>();

            // Amendment to make sure we dont create notes from within notes list
            if (relatedListModel.ObjectType == "AttachedContentNote")
            {
                // An empty list makes RelatedListCreate_Tapped log and stop, so notes cannot be
                // created from a notes list.
                return objectLabelToTypeList;
            }
            
            // we remove attachment and ContentDocumentLink entries and replace with a generic entry 
            bool addedGenericFileType = false;
            bool supportsLinkedDocuments = false;

            foreach (string sObjectType in creatableItems)
            {
                SFObjectInfo objInfo;
                // Types with no object info, or that are not createable, are dropped.
                if (SFObjectInfo.GetSFObjectInfo(sObjectType, out objInfo) && objInfo.isCreateable())
                {
                    if (sObjectType == "Attachment")
                    {
                        addedGenericFileType = true;
                    }
                    else if (sObjectType == "ContentDocumentLink")
                    {
                        addedGenericFileType = true;
                        supportsLinkedDocuments = true;
                    }
                    else
                    {
                        string key = objInfo.Label();
                        var value = new KeyValuePair<String, String>(key, sObjectType);
                        objectLabelToTypeList.Add(value);
                    }
                }
            }

            // Attachment options always come after all object types, whatever order the types
            // arrived in.
            if (addedGenericFileType)
            {
                // this will add a number of options for creating attachments
                List<KeyValuePair<string, string>> optionList = await AttachmentUtil.GetSupportedAttachmentOptions(supportsLinkedDocuments);

                for (int i = 0; i < optionList.Count; i++)
                {
                    var option = optionList[i];
                    objectLabelToTypeList.Add(option);
                }
            }
            return objectLabelToTypeList;
        }

        /// <summary>
        /// Creates a related record of the chosen type. A value that resolves to an attachment
        /// command runs that command and ends the call. Any other value is treated as an object
        /// type, and the super model builds a new-record page for it. Edit pages are pushed; any
        /// other page is shown modally inside a NavigationPage, and the close callback passed to
        /// the builder pops that modal.
        /// </summary>
        public async Task AddNewObjectWithSelectedObjectType(String sobjectType)
        {
            var parentModel = BindingContext as SObjectViewModel;
            var relatedListModel = parentModel.SelectedRelatedList;
            var ViewModel = relatedListModel.SuperModel;

            // The Id, type and record type id come from the parent record held by the related
            // list's split model.
            Command cmd = AttachmentUtil.GetCommandForAttachOption(sobjectType, PopupList,
                ViewModel.SplitPVM.SObjectId, ViewModel.SplitPVM.SObjectType,
                ViewModel.SplitPVM.DetailPVM.RecordTypeId);
            
            // if the command is not null, we can execute it now.
            if (cmd != null)
            {
                cmd.Execute(null);
                return;
            }

            // GetPricebook2Id is passed as a delegate, so the pricebook prompt runs only if the
            // builder calls it.
            Page page = await ViewModel.DetailPageForNewRelatedObject(sobjectType,
                                                                      GetPricebook2Id,
                                                                      async () =>
                                                                      {
                                                                          await LUNavigation.PopModalAsync();
                                                                      });

            if (page != null) {
                if (page is SObjectEditPage)
                {
                    await LUNavigation.PushAsync(page);
                }
                else
                {
                    NavigationPage navPage = new NavigationPage(page);
                    await LUNavigation.PushModalAsync(navPage, false);
                }
            }
        }

        // create add menu
        public View CreateAddMenu(List<KeyValuePair<string, string>> optionList = null)
        {
            // optionList must not be null despite its default, because Count is read in the loop.
            // Each option becomes a button plus a divider; a tap hides the popup and then creates
            // that option's type.
            var menuStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(15),
                Spacing = 8
            };
            for (int i = 0; i < optionList.Count; i++)
            {
                var option = optionList[i];
                var objectDisplayName = option.Key;
                var item = new cLabelButton
                {
                    Text = objectDisplayName,
                    AutomationId = $"PopupChoice:{objectDisplayName}",
                    FontSize = 20
                };
                // The command captures option, which is declared inside the loop, so each button
                // keeps its own value.
                item.Clicked = new Command(async () =>
                {
                    PopupList.Hide(PopupLayout.PopupType.none);
                    var objectType = option.Value;
                    // An option with a null value only closes the popup.
                    if (objectType != null)
                    {
                        await AddNewObjectWithSelectedObjectType(objectType);
                    }
                });
                menuStack.Children.Add(item);
                menuStack.Children.Add(new cHorizontalLine());
            }

            return menuStack;
        }

        /// <summary>
        /// Finds the related list page model, taking the current related list first and falling
        /// back to the super model. If that model needs a pricebook and the user picks one, the
        /// choice is saved under a popup and the saved id is returned. On cancel, or when no prompt
        /// is needed, the id from ShouldShowPricebookActionSheet is returned.
        /// </summary>
        private async Task<string> GetPricebook2Id()
        {
            var parentModel = BindingContext as SObjectViewModel;

            var ViewModel = parentModel.CurrentRelatedlistViewModel?.SuperModel;
            if (ViewModel == null)
            {
                ViewModel = parentModel.SuperModel.RelatedPVM as RelatedListPageViewModel;
            }

            string id;
            if (ViewModel.ShouldShowPricebookActionSheet(out id))
            {
                var pricebook = await ShowPricebookActionSheet();
                if (pricebook != null)
                {
                    await ActivityPopup.Show(AppResources.RelatedListPage_GetPricebook2Id_Updating_Pricebook);
                    // finally hides the popup even when saving throws; the exception still reaches
                    // the caller.
                    try
                    {
                        id = await ViewModel.SavePricebookSelectionAsync(pricebook);
                    }
                    finally
                    {
                        await ActivityPopup.Hide();
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// Uses the same model lookup as GetPricebook2Id and shows the available pricebooks with a
        /// Cancel button.
        /// </summary>
        private async Task<string> ShowPricebookActionSheet()
        {
            var parentModel = BindingContext as SObjectViewModel;

            var ViewModel = parentModel.CurrentRelatedlistViewModel?.SuperModel;
            if (ViewModel == null)
            {
                ViewModel = parentModel.SuperModel.RelatedPVM as RelatedListPageViewModel;
            }

            var pricebookLabels = ViewModel.GetAvailablePricebooks();
            var choice = await DisplayActionSheet(AppResources.RelatedListPage_ShowPricebookActionSheet_Select_Pricebook, AppResources.Cancel,
                null, pricebookLabels);
            // Cancel maps to null, so GetPricebook2Id keeps the id it already has.
            if (choice == AppResources.Cancel)
            {
                choice = null;
            }
            
            return choice;
        }
    }
}
