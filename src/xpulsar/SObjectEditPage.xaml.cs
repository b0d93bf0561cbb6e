/*
 * Runs the edit and create screen for a record and turns its Cancel, Delete and Save buttons into
 * navigation. Callers go through CreateNew, which builds the page on the main thread. The
 * constructor subscribes the three handlers to view model events and registers their removal with
 * the model. Each handler runs under the page lock, shows an activity popup while it works, and
 * reports the outcome through AfterDismissAction (and SObjectDeleted after a delete). What each
 * handler does to the navigation stack depends on flow context, whether the top page is a
 * PlatformWebPage, and whether the previous page is a ReferenceListPage.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Util;

namespace xpulsar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectEditPage : SObjectBasePage
    {
        /// <summary>
        /// Raised only after a confirmed, successful non-flow delete when the top page is not a
        /// PlatformWebPage, and only after the edit page has been popped.
        /// </summary>
        public event SObjectDeletedHandler SObjectDeleted;

        /// <summary>
        /// If the detail view model is in display layout mode, OnDisplayFieldTapped runs before the
        /// page is built. The TaskCompletionSource passes the page out of the main-thread action,
        /// so the caller gets it only after construction has finished there.
        /// </summary>
        public static async Task<SObjectEditPage> CreateNew(Models.SObjectViewModel model)
        {
            var tcs = new TaskCompletionSource<SObjectEditPage>();
            await Hlp.MainThreadActionAsync(() =>
            {
                if (model.SuperModel.DetailPVM.LayoutMode == SFLayoutMode.LayoutModeDisplay)
                {
                    model.SuperModel.DetailPVM.OnDisplayFieldTapped();
                }
                var page = new SObjectEditPage(model);
                tcs.SetResult(page);
            });
            return await tcs.Task;
        }

        /// <summary>
        /// InitializeComponent must run first because it creates XamlAbLayout and XamlRelLayout.
        /// The base layouts must be assigned before FinalizeBaseInitialization runs.
        /// </summary>
        protected SObjectEditPage(Models.SObjectViewModel model) : base(model)
        {
            InitializeComponent();

            AbLayout = XamlAbLayout;
            RelLayout = XamlRelLayout;

            FinalizeBaseInitialization();

            model.CancelButtonEvent += CancelButton_Clicked;
            model.DeleteButtonEvent += DeleteButton_Clicked;
            model.SaveButtonEvent += SaveButton_Clicked;

            // The model's events hold references to this page's handlers. Detaching them when the
            // model is disposed keeps a dismissed page from receiving later button events.
            model.AddDisposable(() =>
            {
                model.CancelButtonEvent -= CancelButton_Clicked;
                model.DeleteButtonEvent -= DeleteButton_Clicked;
                model.SaveButtonEvent -= SaveButton_Clicked;
            });
            XamlSObjectEditTopToolbarView.ParentDisposable = model;
        }

        async void CancelButton_Clicked(object sender, EventArgs e)
        {
            // The lookup happens outside the lock, so a BindingContext that is not an
            // SObjectViewModel throws before any lock is taken.
            var viewModel = (BindingContext as Models.SObjectViewModel).SuperModel.DetailPVM as ObjectDetailPageViewModel;
            await this.AcquireLockAsync(async () =>
            {
                Action cancelAction = async () =>
                {
                    log.Info($"DetailPage: Cancelling Edit/Create {viewModel.SObjectType}");
                    await ActivityPopup.Show(global::Resources.AppResources.ObjectDetailPage_CancelButton_Clicked_Cancelling___);
                    await xpulsar.Navigation.LUNavigation.PopAsync();
                    await ActivityPopup.Hide();
                };

                // With no changes the page closes at once. With changes it closes only if the user
                // picks the discard option.
                if (viewModel.UserMadeAChange)
                {
                    var confirm = await DisplayAlert(null, global::Resources.AppResources.DiscardUnsavedChanges, global::Resources.AppResources.DiscardChanges, global::Resources.AppResources.Cancel);
                    if (confirm)
                    {
                        cancelAction();
                    }
                }
                else
                {
                    cancelAction();
                }
                AfterDismissAction?.Invoke(false, null);
            });
        }

        /// <summary>
        /// In a flow context the record is not deleted: the page pops and the flow background
        /// page's BackAction runs without any confirmation. Otherwise the user must pick the action
        /// sheet entry that equals the Delete resource string.
        /// </summary>
        void DeleteButton_Clicked(object sender, EventArgs e)
        {
            var _viewModel = (BindingContext as Models.SObjectViewModel).SuperModel.DetailPVM as ObjectDetailPageViewModel;
            LockoutExtension.AcquireLock(this, async () =>
            {
                if (_viewModel.Layout.IsFlowContext)
                {
                    await xpulsar.Navigation.LUNavigation.PopAsync();
                    PulsarFlowBackgroundPage.CurrentInstance?.BackAction?.Invoke();
                }
                else
                {
                    var confirm = await DisplayActionSheet(global::Resources.AppResources.DeleteObject, global::Resources.AppResources.Cancel, global::Resources.AppResources.Delete);
                    if (confirm == global::Resources.AppResources.Delete)
                    {
                        await ActivityPopup.Show(global::Resources.AppResources.ObjectDetailPage_DeleteButton_Clicked_Deleting___);
                        var success = await _viewModel.DeleteButtonPressedAsync();
                        if (success)
                        {
                            // When a web action page is on top, that page stays visible and the
                            // edit and originating pages are removed from beneath it.
                            if (CurrentPageIsPSLHTMLAction())
                            {
                                RemoveCRUDPages();
                            }
                            else
                            {
                                await xpulsar.Navigation.LUNavigation.PopAsync();
                                SObjectDeleted?.Invoke();
                                AfterDismissAction?.Invoke(true, _viewModel.SObjectId);
                            }
                        }
                        // The popup is hidden whether or not the delete succeeded, but only on the
                        // confirmed path that showed it.
                        await ActivityPopup.Hide();
                    }
                }
            });
        }

        async void SaveButton_Clicked(object sender, EventArgs e)
        {
            var sObjectViewModel = BindingContext as Models.SObjectViewModel;
            var _viewModel = sObjectViewModel.SuperModel.DetailPVM as ObjectDetailPageViewModel;
            await this.AcquireLockAsync(async () =>
            {
                // A truthy IsRecurrence2 entry is swapped for IsRecurrence set to true before
                // validation and saving. A falsy IsRecurrence2 entry is left in the dictionary.
                if (_viewModel.ObjectDataDict.TryGetValue("IsRecurrence2", out var IsRecurrence) && BoolUtil.ToBoolean(IsRecurrence))
                {
                    _viewModel.ObjectDataDict.Remove("IsRecurrence2");
                    _viewModel.ObjectDataDict["IsRecurrence"] = BoolUtil.fromBoolean(true);
                }

                // Validation failure returns before the popup is shown, so nothing has to be
                // hidden on this path.
                if (!_viewModel.ObjectDidPassValidation(out var errorTitle, out var errorMessage))
                {
                    await DisplayAlert(errorTitle, errorMessage, global::Resources.AppResources.OK);
                    return;
                }

                var autoProductChainingFailed = false;

                await ActivityPopup.Show(global::Resources.AppResources.AttachmentDialog_Save_Saving___);
                var success = await _viewModel.SaveButtonPressedAsync();

                var deletedObject = false;
                var createdObject = false;
                var dismissedFromFlow = false;

                // The deletion flag comes from the trigger result and does not depend on whether
                // the save reported success.
                deletedObject = _viewModel.ObjectTrigger?.Result?.DidDeleteObject ?? false;
                createdObject = success && _viewModel.LayoutMode == SFLayoutMode.LayoutModeCreate;
                dismissedFromFlow = success && AfterDismissAction != null;
                // Example: a successful create through a quick action, with the
                // display-after-create setting on and outside a flow, gives true. The page then
                // opens the new record instead of dismissing, even when AfterDismissAction is set.
                var OpenQuickActionDetailAfter = createdObject && _viewModel.Layout.IsQuickAction && Setting.Instance.QuickActionsDisplayAfterCreate() && !_viewModel.Layout.IsFlowContext;

                // AfterDismissAction receives the save result and record id before the page is
                // popped.
                if (deletedObject || (dismissedFromFlow && !OpenQuickActionDetailAfter))
                {
                    AfterDismissAction?.Invoke(success, _viewModel.SObjectId);
                    await xpulsar.Navigation.LUNavigation.PopAsync();
                    await ActivityPopup.Hide();
                    return;
                }
                if (success)
                {
                    sObjectViewModel.LayoutUtilInstance.ClearImageCache();
                    // If switching to display mode fails, no navigation happens. The edit page
                    // stays open and only the popup is hidden.
                    if (_viewModel.ToggleToDisplayMode())
                    {
                        // Product chaining runs only for a newly created Opportunity with the
                        // setting on. A failure is recorded and reported after the popup is
                        // hidden.
                        if (createdObject && _viewModel.SObjectType == "Opportunity" && Setting.Instance.IsProductChainingEnabled())
                        {
                            autoProductChainingFailed = !await _viewModel.SplitPVM.SwitchToRelatedProductsAndCreateProduct();
                        }
                        var splitViewModel = await sObjectViewModel.SuperModel.DuplicateForMode(SFLayoutMode.LayoutModeDisplay);
                        var displayModeModel = await Models.SObjectViewModel.CreateNew(splitViewModel);
                        var sObjectPage = new SObjectPage(displayModeModel);
                        if (OpenQuickActionDetailAfter)
                        {
                            // Forwards the display page's dismissal to this page's caller, so the
                            // quick action caller hears about it when the opened record closes.
                            sObjectPage.AfterDismissAction = (s, id) =>
                            {
                                AfterDismissAction?.Invoke(s, id);
                            };
                        }

                        // The web action page stays on top and the new display page is inserted
                        // beneath it. For an edit, the old record page is removed as well as the
                        // edit page; for a create, the page that started the create is kept.
                        if (CurrentPageIsPSLHTMLAction())
                        {
                            sObjectPage.ShouldRefreshOnAppearing = true;
                            RemoveCRUDPages(!createdObject);
                            var current = App.CurrentApp.GetTopPage();
                            App.CurrentApp.GetTopPage().Navigation.InsertPageBefore(sObjectPage, current);
                        }
                        else if (createdObject && xpulsar.Navigation.LUNavigation.PreviousPageIs<ReferenceListPage>())
                        {
                            // if user is creating object from related anotation list page then send message for related annotation list page to update object and open it in edit mode
                            MessagingCenter.Instance.Send(this, "SObjectCreated", _viewModel.SObjectId);
                        }
                        else if (xpulsar.Navigation.LUNavigation.PreviousPageIs<ReferenceListPage>())
                        {
                            // if user is editing an object from the related list page then send message for that page to update its list
                            MessagingCenter.Instance.Send(this, "SObjectCreated", _viewModel.SObjectId);
                        }
                        else
                        {
                            // For an edit, the second pop removes the old display page, so the new
                            // display page replaces it. For a create, the page beneath is kept and
                            // the new record is pushed on top.
                            await xpulsar.Navigation.LUNavigation.PopAsync();
                            if (!createdObject)
                            {
                                await xpulsar.Navigation.LUNavigation.PopAsync(true);
                            }
                            await xpulsar.Navigation.LUNavigation.PushAsync(sObjectPage);
                        }
                        sObjectPage = null;
                    }
                }
                await ActivityPopup.Hide();
                if (autoProductChainingFailed)
                {
                    await ErrorUtil.ShowAlertWithEmailLogs(global::Resources.AppResources.ObjectDetailPage_SaveButton_Clicked_Auto_Product_Chaining_Error_Title, global::Resources.AppResources.ObjectDetailPage_SaveButton_Clicked_Auto_Product_Chaining_Error_Message);
                }
            });
        }

        /// <summary>
        /// Checks if the current page the user is on is the HTMLAction page
        /// </summary>
        /// <returns></returns>
        private bool CurrentPageIsPSLHTMLAction()
        {
            var topPage = App.CurrentApp.GetTopPage();
            // An exact type comparison, so a subclass of PlatformWebPage does not count as the web
            // action page.
            return topPage.GetType() == typeof(PlatformWebPage);
        }

        /// <summary>
        /// Removes the PSLHTML CRUD pages from the Navigation stack
        /// </summary>
        private void RemoveCRUDPages(bool removeOldObjectPage = true)
        {
            // Indices count down from the top of the stack: Count-1 is the web page, Count-2 the
            // edit page and Count-3 the page beneath it. A stack shorter than these indices need
            // makes the indexer throw.
            var pageStack = App.CurrentApp.GetTopPage().Navigation.NavigationStack;
            if (removeOldObjectPage)
            {
                //Remove the page that created the SObject
                var oldObjectPage = pageStack[pageStack.Count - 3];
                App.CurrentApp.GetTopPage().Navigation.RemovePage(oldObjectPage);
                DisposePage(oldObjectPage);
            }
            //Remove the Edit Page
            var editPage = pageStack[pageStack.Count - 2];
            App.CurrentApp.GetTopPage().Navigation.RemovePage(editPage);
            DisposePage(editPage);
        }

        /// <summary>
        /// Disposes any pages that need it
        /// </summary>
        /// <param name="oldPage"></param>
        private void DisposePage(Page oldPage)
        {
            // Pages that do not implement IDisposable are removed from the stack but not disposed.
            if (oldPage is IDisposable disposablePage)
            {
                disposablePage.Dispose();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The confirmation runs on a background task, so the prompt does not block the
            // back-button callback. The pop is sent back to the main thread.
            Task.Run(async () =>
            {
                var confirmation = global::Resources.AppResources.LUContentPage_LUContentPage_If_you_leave_this_page_any_unsaved_data_will_be_lost;
                var shouldBack = await ErrorUtil.ShowConfirmAsync(global::Resources.AppResources.Continue + "?", confirmation, global::Resources.AppResources.Yes + " - " + global::Resources.AppResources.Continue, global::Resources.AppResources.No + " - " + global::Resources.AppResources.Cancel);
                if (shouldBack)
                {
                    // The base result is ignored; only its side effects matter here.
                    base.OnBackButtonPressed();
                    await Hlp.MainThreadActionAsync(async () =>
                    {
                        await xpulsar.Navigation.LUNavigation.PopAsync();
                    });
                    // Runs on the background task after the pop completes, and only when the user
                    // confirmed leaving.
                    AfterDismissAction?.Invoke(false, null);
                }
            });
            // Returning true always cancels the default back navigation; leaving the page happens
            // only through the confirmed path above.
            return true;
        }
    }
}
