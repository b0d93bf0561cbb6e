/*
 * Runs the on-screen side of a multi-step flow through one shared page instance. MaybeShow pushes
 * the page, AddScreenForFlow pushes one step page on top of it per screen, and MaybeHide turns it
 * into a completion or error screen. Each step's view model raises next, back and cancel events
 * that land here. Next validates the step, uploads attached files, pops the step and passes its
 * field values to the engine's callback; cancel asks the user to confirm, then pops back past this
 * page. Shared state lives on the singleton, so each operation runs its body inside
 * AcquireLockAsync and waits there for its main-thread navigation to finish.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using xpulsar.Models;
using xpulsar.Navigation;
using Resources;
using xpulsar.UIHelpers;
using xpulsar.Util;


namespace xpulsar
{
    /// <summary>
    /// The due dilligence I/O manager for PulsarFlow...
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PulsarFlowBackgroundPage: ContentPage, LUDisposable, IDisposable, ILockout
    {
        /// <summary>
        /// Status text shown while a flow runs; MaybeHide replaces it with a completed or error
        /// message, and MaybeShow restores this default because the singleton keeps the previous
        /// flow's values.
        /// </summary>
        public readonly BindableProperty FlowStatusProperty =
            BindableProperty.Create(nameof(FlowStatus), typeof(string), typeof(PulsarFlowBackgroundPage), defaultValue: AppResources.FlowInProgress);

        /// <summary>
        /// Label of the [x] button, which moves through Cancel while running, Done after success
        /// and Dismiss after an error.
        /// </summary>
        public readonly BindableProperty CloseButtonTitleProperty =
            BindableProperty.Create(nameof(CloseButtonTitle), typeof(string), typeof(PulsarFlowBackgroundPage), defaultValue: AppResources.Cancel);

        /// <summary>
        /// Chooses what the [x] button does: true routes it to the cancel path, false makes it pop
        /// the finished page.
        /// </summary>
        public readonly BindableProperty FlowInProgressProperty =
            BindableProperty.Create(nameof(FlowInProgress), typeof(bool), typeof(PulsarFlowBackgroundPage), defaultValue: true);


        /// <summary>
        /// Wrapped by AddScreenForFlow so that going back also moves ScreenIndex; null means the
        /// current step has no back button.
        /// </summary>
        public Action BackAction { get; set; }

        /// <summary>
        /// Engine callback for cancelling the current flow, replaced on each added screen and
        /// cleared after it runs once.
        /// </summary>
        private Action CancelAction { get; set; }

        /// <summary>
        /// Engine callback that receives the step's field values; Flow_NextScreen takes it and
        /// clears it so one Next tap advances only once.
        /// </summary>
        private Action<IDictionary<string, string>> NextScreenAction { get; set; }

        /// <summary>
        /// Set by MaybeShow and cleared by MaybeHide; AddScreenForFlow and Flow_NextScreen do
        /// nothing while it is false.
        /// </summary>
        private bool IsDisplayed { get; set; }


        /// <summary>
        /// One-based step number shown in the step title: reset to 0 on show and incremented before
        /// each screen is built.
        /// </summary>
        public int ScreenIndex { get; set; }

        /// <summary>
        /// When true, a successful MaybeHide pops the page at once instead of leaving the Done
        /// screen up.
        /// </summary>
        public bool SkipCompletionScreen { get; set; }

        /// <summary>
        /// The one instance, created in the static constructor; the constructor is private, so
        /// every flow shares this page.
        /// </summary>
        public static PulsarFlowBackgroundPage CurrentInstance { get; }

        public string FlowStatus
        {
            set { SetValue(FlowStatusProperty, value); }
            get { return (string) GetValue(FlowStatusProperty); }
        }

        public string CloseButtonTitle
        {
            set { SetValue(CloseButtonTitleProperty, value); }
            get { return (string) GetValue(CloseButtonTitleProperty); }
        }

        public bool FlowInProgress
        {
            set { SetValue(FlowInProgressProperty, value); }
            get { return (bool) GetValue(FlowInProgressProperty); }
        }
        
        static PulsarFlowBackgroundPage()
        {
            CurrentInstance = new PulsarFlowBackgroundPage();
            CurrentInstance.ScreenIndex = 0;
        }

        /// <summary>
        /// It is a singleton.
        /// </summary>
        private PulsarFlowBackgroundPage()
        {
            InitializeComponent();

            // Binding to itself lets the XAML bind directly to FlowStatus, CloseButtonTitle and
            // FlowInProgress.
            this.BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // Links the close button to this page's disposal, which the Dispose comment relies on.
            XamlCloseButton.ParentDisposable = this;
        }

        private void SetupForFlowPage(PulsarFlow.IFlowViewModel model)
        {
            // Depends on AddScreenForFlow setting BackAction before this call, so the model's back
            // button shows only when the engine supplied a back action.
            model.BackButtonEnabled = (BackAction != null);
            model.NextScreenEvent += Flow_NextScreen;
            model.CancelButtonEvent += Flow_Cancel;
            model.BackButtonEvent += Flow_PreviousScreen;
            model.ShowActivityEvent += Flow_ShowActivityEvent;
            model.HideActivityEvent += Flow_HideActivityEvent;

            // Registers with the model an action that detaches all five handlers, so the
            // long-lived singleton stops answering a model that has been disposed.
            model.AddDisposable(() =>
            {
                model.NextScreenEvent -= Flow_NextScreen;
                model.BackButtonEvent -= Flow_PreviousScreen;
                model.CancelButtonEvent -= Flow_Cancel;
                model.ShowActivityEvent -= Flow_ShowActivityEvent;
                model.HideActivityEvent -= Flow_HideActivityEvent;
            });
        }

        ~PulsarFlowBackgroundPage()
        {
            // The static field holds the singleton for the life of the type, so reaching the
            // finalizer counts as an assertion failure.
            ErrorUtil.LUAssert(false, "Assertion failure");
            this.Dispose(false);
        }

        /// <summary>
        /// Every flow reuses the singleton, so a pop that disposes it flushes nothing: its pool
        /// holds the close button's hook, which the next flow's Cancel and Done need.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Empty like Dispose; this member, IsDisposed, RetainCount and Pool belong to
        /// LUDisposable.
        /// </summary>
        public virtual void ManagedDispose() { }

        public bool IsDisposed { get; set; }

        public int RetainCount { get; set; }

        public LUDisposePool Pool{ get; set; }

        public async void MaybeShow(Action<bool> showProceedCallback)
        {
            bool shouldProceed = false;
            await this.AcquireLockAsync(async () =>
            {
                // Showing twice without a hide in between is ignored, and the callback gets false.
                if (IsDisplayed) return;

                // A parent means the page is still in a navigation stack from an earlier flow, so
                // pushing it again is refused.
                if (Parent != null)
                {
                    ErrorUtil.LUAssert(false, "Assert: PulsarFlowBackgroundPage: this.Parent is still showing!");
                    return;
                }

                // Resets step count and bindable state left over from the previous flow before the
                // page is pushed.
                IsDisplayed = true;
                ScreenIndex = 0;
                CloseButtonTitle = AppResources.Cancel;
                FlowStatus = AppResources.FlowInProgress;
                FlowInProgress = true;

                log.Info("FlowPage: Pushing PulsarFlowBackgroundPage");

                // Navigation must run on the main thread; awaiting this TaskCompletionSource keeps
                // the lock held until the push has finished, and the later methods repeat the same
                // pattern.
                TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Page currentPage = App.CurrentApp.GetTopPage();

                    log.Debug($"**** Flow Presentation **** NavigationStack:: [ " + this.Navigation.NavigationStack.Count + " ]");
                    log.Debug($"**** Flow Presentation **** CurrentPage:: [ " + currentPage + " ]");

                    await LUNavigation.PushAsync(this);
                    tcs.SetResult(true);
                });

                await tcs.Task;

                shouldProceed = true;
            });

            // The callback is invoked in every case, including the early returns and a lock held
            // by another flow, so the caller is always told whether to proceed. It runs outside
            // the lock: the engine answers it with the flow's first screen, which takes the lock.
            showProceedCallback.Invoke(shouldProceed);
        }

        public async void MaybeHide(string errorMessage, string flowLabel, Action<bool> hideProceedCallback)
        {
            await this.AcquireLockAsync(async () =>
            {
                // Starts false so the finally block reports failure on the early return or if an
                // awaited step throws.
                bool shouldProceed = false;
                try
                {
                    // Hiding a page that isn't shown reports false, but the finally block still
                    // clears IsDisplayed.
                    if (!IsDisplayed) return;

                    log.Info("FlowPage: Resetting PulsarFlowBackgroundPage");

                    TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null or empty error message means success; otherwise the message is
                        // put into the error text along with the flow label.
                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            FlowStatus = string.Format(AppResources.PulsarAppFlowViewModel_FlowFinished__0__Completed_, flowLabel);
                            CloseButtonTitle = AppResources.Done;
                            FlowInProgress = false;
                            // Without this skip, the page stays up showing Done until the user
                            // taps the close button.
                            if (SkipCompletionScreen)
                            {
                                await LUNavigation.PopAsync();
                            }
                        }
                        else
                        {
                            FlowStatus = string.Format(AppResources.PulsarFlowBackgroundPage_Hide__0__Encountered_Errors___1___Please_contact_your_administrator_for_assistance_, flowLabel, errorMessage);
                            CloseButtonTitle = AppResources.Dismiss;
                            FlowInProgress = false;
                        }

                        tcs.SetResult(true);
                    });

                    await tcs.Task;

                    shouldProceed = true;
                }
                finally
                {
                    // Unlike MaybeShow, this callback runs inside the lock, before IsDisplayed is
                    // cleared.
                    hideProceedCallback.Invoke(shouldProceed);

                    // Cleared even on failure, so the next MaybeShow can run.
                    IsDisplayed = false;
                }
            });
        }

        /// <summary>
        /// Code to handle the actual UI Display of ONGOING flow page
        /// </summary>
        public async void AddScreenForFlow(string flowLabel, string layoutJson, Action cancelAction, Action<IDictionary<string, string>> nextAction, Action backAction, Action<bool> proceedCallback)
        {
            await this.AcquireLockAsync(async () =>
            {
                bool shouldProceed = false;
                try
                {
                    // A screen can only be added between MaybeShow and MaybeHide.
                    if (!IsDisplayed)
                    {
                        ErrorUtil.LUAssert(false, $"PulsarFlowBackgroundPage: cannot add screen `{ScreenIndex} - {flowLabel}` for non-displayed Flow!");
                        return;
                    }

                    // Cleared first so a screen with no back action does not inherit the previous
                    // screen's one.
                    BackAction = null;

                    if (backAction != null)
                    {
                        BackAction = () =>
                        {
                            // Subtracting two offsets the increment the next added screen makes:
                            // going back from step 3 leaves the index at 1, so a screen added next
                            // is titled step 2.
                            ScreenIndex -= 2;
                            backAction?.Invoke();
                        };
                    }
                    NextScreenAction = nextAction;
                    CancelAction = cancelAction;

                    log.Info(string.Format("FlowPage: Pushing PulsarFlowPage `{0} - {1}`", ScreenIndex, flowLabel));


                    TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // Incremented on the main thread inside the lock, just before the
                            // title is built, so the first screen after a show is step 1.
                            ScreenIndex++;
                            string title = string.Format(AppResources.PulsarAppUtil_pulsarQuickActionSubscriber_Step__0_____1_, ScreenIndex, flowLabel);
                            var model = new PulsarFlow.PulsarAppFlowViewModel(flowLabel, layoutJson, title);
                            // Hooks the new model's events to this page before its page is built
                            // and pushed.
                            SetupForFlowPage(model);

                            var flowPage = await model.GetFlowPage();
                            await LUNavigation.PushAsync(flowPage);
                            tcs.SetResult(true);
                        }
                        catch (Exception e)
                        {
                            // The failure reaches the awaiting code, which lets the lock go and
                            // tells the caller not to proceed.
                            tcs.SetException(e);
                        }
                    });

                    await tcs.Task;

                    shouldProceed = true;
                }
                finally
                {
                    proceedCallback.Invoke(shouldProceed);
                }
            });
        }

        /// <summary>
        /// The [x] button was clicked...
        /// </summary>
        async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // While a flow runs, [x] means cancel; once MaybeHide has finished, it means Done or
            // Dismiss.
            if (FlowInProgress)
            {
                log.Info("FlowPage: PulsarFlowBackgroundPage CloseButton_Clicked...");
                // The sender here is the button, not a view model, so Flow_Cancel logs no object
                // type.
                Flow_Cancel(sender, e);
                return;
            }

            log.Info("FlowPage: PulsarFlowBackgroundPage Done...");
            // Done only pops this page; it does not run CancelAction.
            await this.AcquireLockAsync(async () =>
            {
                log.Info("FlowPage: PulsarFlowBackgroundPage Popping (#1)...");
                TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LUNavigation.PopAsync();
                    tcs.SetResult(true);
                });

                await tcs.Task;
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true whatever the base returns swallows the hardware back button, leaving
            // the [x] button as the way out.
            base.OnBackButtonPressed();
            return true;
        }

        private void Flow_ShowActivityEvent(object sender, EventArgs e)
        {
        }

        private void Flow_HideActivityEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs from the model's cancel event or the [x] button while a flow is in progress.
        /// </summary>
        private async void Flow_Cancel(object sender, EventArgs e)
        {
            // Set on the main thread inside the lock and read after the lock is released.
            var shouldInvokeCancelAction = false;
            await this.AcquireLockAsync(async () =>
            {
                TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

                log.Info("FlowPage: PulsarFlowBackgroundPage cancellation requested...");

                // N.B. If any screens pushed the Flow can be partially complete, so we need to warn the user
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var pg = App.CurrentApp.GetTopPage();
                        // With only one page in the stack there is nothing of the flow left to
                        // pop, so the cancel stops here.
                        if (pg.Navigation.NavigationStack.Count <= 1)
                        {
                            log.Warn("FlowPage: PulsarFlowBackgroundPage Cancel with no navstack!");
                            return;
                        }

                        // Only a Yes answer pops anything; No leaves every page in place and
                        // CancelAction unused.
                        if (await ErrorUtil.ShowConfirmAsync(AppResources.Warning, AppResources.PulsarFlowBackgroundPage_Flow_Cancel_Cancel_this_Flow_, AppResources.Yes, AppResources.No))
                        {
                            // Pop Flow Screens
                            while (!(pg is PulsarFlowBackgroundPage) && pg.Navigation.NavigationStack.Count > 1)
                            {
                                log.Debug($"**** Flow Dismissal **** NavigationStack:: [ " + this.Navigation.NavigationStack.Count + " ]");
                                log.Debug($"**** Flow Dismissal **** CurrentPage:: [ " + pg + " ]");

                                await LUNavigation.PopAsync();
                                // Re-reads the top page after each pop, because the loop stops
                                // once this background page is on top or one page is left.
                                pg = App.CurrentApp.GetTopPage();
                            }

                            // Pop Table View itself
                            if (pg is PulsarFlowBackgroundPage)
                            {
                                log.Info("FlowPage: PulsarFlowBackgroundPage Popping (#2)...");
                                await LUNavigation.PopAsync();
                                // The engine is told to cancel only when the background page
                                // itself was popped.
                                shouldInvokeCancelAction = true;
                            }
                        }
                    }
                    finally
                    {
                        // Completing the task in finally lets the awaiting code release the lock
                        // even after an early return.
                        tcs.SetResult(true);
                    }
                });

                await tcs.Task;
            });

            if (shouldInvokeCancelAction)
            {
                // The object type is logged only when the sender is a PulsarAppFlowViewModel;
                // otherwise it logs as empty.
                var viewModel = sender as PulsarFlow.PulsarAppFlowViewModel;
                string sobjectType = viewModel?.ObjectModel?.SObjectType;
                log.Info("FlowPage: Cancelling Edit/Create `" +  sobjectType + "`" );
                CancelAction?.Invoke();
                // Cleared so a second cancel cannot run the engine's action again.
                CancelAction = null;
            }
        }

        /// <summary>
        /// The user clicked the create button.  Create any files that were added
        /// to the layout.  Some examples are image controls on the layout or the
        /// Signatures control.
        /// </summary>
        private async Task<bool> CreateFilesFromImagesIfNecessary(PulsarFlow.PulsarAppFlowViewModel model)
        {
            // Top page whose activity popup is shown during upload.
            var pg = (SObjectBasePage)App.CurrentApp.GetTopPage();

            var fileInfoList = model.LayoutUtilInstance.FileInfoList;
            // A layout with no file list has nothing to upload and counts as success, and no popup
            // is shown.
            if (fileInfoList == null) return true;

            if (pg != null)
            {
                // During the FlowPage, the PulsarFlowPage has it's activity
                // indicator showing, so we have to use *that* page ...
                await pg.ShowActivityPopUp(AppResources.Saving);
            }

            var layoutInfo = model.LayoutUtilInstance.Layout.LayoutInfo;
            var layoutMode = SFLayoutMode.LayoutModeEdit;

            // Written from the background task; any failure sets it false.
            bool didCreateAllFiles = true;

            // The uploads run off the main thread so the popup stays responsive.
            await Task.Run(() =>
            {
                foreach (var fileInfo in fileInfoList)
                {
                    var fieldName = fileInfo.fieldname;
                    var getFieldInfoWasSuccessful = SFLayoutFieldInfo.GetFieldInfoFromCache(fieldName, layoutInfo, layoutMode, out var field);
                    if (!getFieldInfoWasSuccessful)
                    {
                        log.Error("CreateFilesFromImagesIfNecessary: GetFieldInfoFromCache failed. fieldName (" + fieldName + ")");
                        didCreateAllFiles = false;
                        // Returning ends the whole loop, not just this file: later files are
                        // skipped, and files uploaded earlier stay uploaded.
                        return;
                    }

                    var linkedEntityId = field.FileUploadParentId;
                    var sObjectContentModel = new Garnovia.SObjectContentModel();

                    sObjectContentModel.base64 = fileInfo.base64;
                    sObjectContentModel.contentDocumentId = "";
                    // GetExtension keeps the dot, so for "photo.jpg" the extension is "jpg" and
                    // the title below is "photo".
                    sObjectContentModel.extension = System.IO.Path.GetExtension(fileInfo.filename)?.TrimStart('.');
                    sObjectContentModel.fileName = fileInfo.filename;
                    sObjectContentModel.linkedEntityId = linkedEntityId;
                    sObjectContentModel.title = System.IO.Path.GetFileNameWithoutExtension(fileInfo.filename);

                    // Each file gets its own timestamp, taken when its upload starts.
                    var salesforceDateTimeString = DateUtil.getSalesforceDateTimeGMTFromNow();
                    sObjectContentModel.currentDateTime = salesforceDateTimeString;

                    if (fileInfo.description != null)
                    {
                        sObjectContentModel.description = fileInfo.description;
                    }

                    // This creates a ContentVersion, sets the ContentDocumentLink.LinkedEntityId (the parent) to our linkedEntityId and creates the ContentDocumentLink
                    var result = ContentUtil.UploadLinkedContentFileData(sObjectContentModel);
                    // A failed upload stops the loop the same way a failed field lookup does.
                    if (!result.WasSuccessful)
                    {
                        log.Error("CreateFilesFromImagesIfNecessary: UploadLinkedContentFileData failed (" + result.Message + ")");
                        didCreateAllFiles = false; 
                        return;
                    }
                }
            });

            // Hidden in every case where it was shown, whether or not the uploads succeeded.
            if (pg != null)
            {
                await pg.HideActivityPopUp();
            }

            return didCreateAllFiles;
        }

        private async void Flow_NextScreen(object sender, EventArgs e)
        {
            // The sender is taken as the step's view model; its validation, fields and data are
            // read below.
            PulsarFlow.PulsarAppFlowViewModel model = sender as PulsarFlow.PulsarAppFlowViewModel;
            Action<IDictionary<string, string>> nextScreen = null;
            await this.AcquireLockAsync(async () =>
            {
                // Ignores Next after MaybeHide, for example from a late tap on a step page.
                if (!IsDisplayed) return;

                // Validation errors are shown with HTML removed; a false result stops the step
                // before anything is uploaded.
                var didRunValidationRulesWithErrorHandler = model.RunValidationRulesWithErrorHandler(
                    errorMessage =>
                    { 
                        var title = AppResources.Validator_beforeSave_Validation_Rule_Evaluation_Error;
                        var message = errorMessage.RemoveHTMLMarkup();
                        ErrorUtil.ShowAlert(title, message);
                    });

                if (!didRunValidationRulesWithErrorHandler) return;

                // Make sure all the required fields are completed
                if (!model.AllRequiredFieldsCompleted(out string missingRequiredFieldsList))
                {
                    await ErrorUtil.ShowAlert(AppResources.RequiredFields, AppResources.MissingFieldsWarning + " (" + missingRequiredFieldsList + ")");
                    return;
                }

                // Create any attachments, e.g. photos.  This has to be done prior to running calc fields in case any calc fields refer to photos
                var didCreateFileIfNecessary = await CreateFilesFromImagesIfNecessary(model);
                // On a failed upload the step stays on screen, so the user can tap Next again.
                if (!didCreateFileIfNecessary)
                {
                    log.Error("createFilesFromImagesIfNecessary failed");
                    return;
                }

                log.Info(string.Format("FlowPage: Popping PulsarFlowPage : {0}", ScreenIndex));

                // The step page is popped only after validation, required fields and uploads have
                // all succeeded.
                TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LUNavigation.PopAsync();
                    tcs.SetResult(true);
                });

                await tcs.Task;

                // Taken inside the lock and cleared at once, so a second Next handled later finds
                // null and stops.
                nextScreen = NextScreenAction;
                NextScreenAction = null;
            });

            // As with the cancel action, the next action runs outside the lock: the engine answers
            // it with the next screen or the flow's end, which take the lock themselves.
            if (nextScreen == null) return;

            log.Info(string.Format("FlowPage: PulsarFlowPage invoking Next Action : {0}", ScreenIndex));

            // Hands the engine the step's field values by field name.
            nextScreen.Invoke(model.ObjectModel.ObjectDataDict);
        }

        private async void Flow_PreviousScreen(object sender, EventArgs e)
        {
            // Pops the step without taking the lock.
            await LUNavigation.PopAsync();

            // BackAction moves ScreenIndex back by two and then calls the engine's back action.
            BackAction?.Invoke();
        }
    }
}
