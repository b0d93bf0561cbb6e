/*
 * Shows one record's layout as titled sections of field rows and switches between display, edit
 * and create modes, which the view model holds. DrawLayout does most of the work. It clears the
 * field-to-control map, walks the view model's headings, rows and fields, asks LayoutUtil for an
 * edit or display control for each field, records each control in the map, then adds a bottom
 * toolbar and scrolls back to the saved offset. FocusOnControl and RefreshLayoutFields later use
 * that map to reach single controls without a full redraw. The save, cancel, delete and toolbar
 * handlers wrap their work in AcquireLock or AcquireLockAsync. Handlers that change mode call
 * DrawLayout(true), which starts the new scroll view almost transparent; ScrollIfNecessary makes
 * it opaque again once it has scrolled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Salesforce;
using Xamarin.Forms;
using Xamarin.Essentials;
using xpulsar.Util;
using xpulsar.UIHelpers;
using System.ComponentModel;
using Plugin.Media.Abstractions;
using Plugin.Media;
using SignaturePad.Forms;
using Acr.UserDialogs;
using Resources;
using Newtonsoft.Json;
using AlphaChiTech.Virtualization;
using xpulsar.Models;
using xpulsar.Navigation;
using Microsoft.AppCenter.Analytics;
using xpulsar.Views.Controls;
using xpulsar.CustomRenderedControls;
using xpulsar.ListViews;

namespace xpulsar
{
    public class ObjectDetailPage : LUDetailContentPage, ILockout
    {
        protected IObjectDetailPageViewModel _viewModel;
        /// <summary>
        /// Holds the StyleId of the display field whose tap started the switch out of display mode.
        /// DrawLayout passes it by ref to AddControlForEditField and compares it with field names
        /// to choose _currentControl. DisplayModeAction passes it to FocusOnControl.
        /// </summary>
        private string _fieldTapped;
        private SFLayoutFieldInfo _currentField;
        /// <summary>
        /// Holds the edit control DrawLayout matched to _fieldTapped. Each DrawLayout resets it to
        /// null before rebuilding, so a stale control from the previous layout is never focused.
        /// </summary>
        private View _currentControl;
        private StackLayout _bottomToolbar;
        private ScrollView _scrollView;
        /// <summary>
        /// Holds the last vertical offset reported by the current scroll view's Scrolled event.
        /// ScrollIfNecessary scrolls back to it after every rebuild, so the reading position
        /// survives a redraw. DisplayModeAction overwrites it to bring a tapped field into view.
        /// </summary>
        private double _scrollY;
        /// <summary>
        /// Maps field names to their current control and that control's parent. It is keyed by
        /// fieldInfo.Name, and for compound display fields it is also keyed by the name of the last
        /// subcomponent. It is emptied at the start of each DrawLayout, because the old views are
        /// discarded.
        /// </summary>
        private Dictionary<string, FieldInfoAndControl> _fieldToControlDict;
        private LayoutUtil _layoutUtilInstance;
        /// <summary>
        /// Set true when the page disappears in display mode with an initialized layout. It is
        /// consumed once by the next OnAppearing, which refreshes changed fields.
        /// </summary>
        private bool _shouldAutoRefresh;
        private Dictionary<string, double> _scrollPositionDict;

        private List<List<ViewCell>> _sectionRowList;
        private List<List<ViewCell>> SectionRowList
        {
            get
            {
                if (_sectionRowList == null)
                {
                    _sectionRowList = new List<List<ViewCell>>();
                }
                return _sectionRowList;
            }
        }

        private const string STYLEID_WRAPPER = "wrapper";
        private const string STYLEID_CONTAINER = "container";
        /// <summary>
        /// Prefix for the StyleId of each per-column StackLayout in a row grid. A field with
        /// ItemIndex 2 goes into the container "vertical2".
        /// </summary>
        private const string STYLEID_VERTICAL = "vertical";
        private const string STYLEID_VERT_VALUE = "vert_value";


        /// <summary>
        /// Wires the page to the view model. It builds the LayoutUtil that creates every field
        /// control and gives it callbacks into this page, then subscribes to the view model's
        /// property changes. The unsubscription is registered as a disposable, so the view model's
        /// event no longer points at the page once the page is disposed.
        /// </summary>
        public ObjectDetailPage(IObjectDetailPageViewModel vm) : base(false)
        {
            _viewModel = vm;
            // Registers the view model with the page's disposables so it is released together with
            // the page.
            this.AddDisposable(_viewModel);

            Title = vm.NavTitle;
            UpdatePageTitle(Title);
            _scrollY = 0.0;
            _scrollPositionDict = new Dictionary<string, double>();
            BackgroundColor = Setting.Instance.MainBackgroundColor;
            _fieldToControlDict = new Dictionary<string, FieldInfoAndControl>();

            // LayoutUtil is built from the view model and its layout. Taps and popup requests from
            // the controls it creates come back through the actions assigned below.
            _layoutUtilInstance = new LayoutUtil(vm, vm.Layout);
            // Runs when a display field is tapped. It lets the view model veto the tap, remembers
            // the tapped StyleId, rebuilds the layout hidden, waits for the tapped field's new
            // control to appear, scrolls so that control sits near the top, and then focuses it.
            _layoutUtilInstance.DisplayModeAction = async (sender, e) =>
            {
                ErrorUtil.LUAssert(sender is Element);
                // When the tap lands on a Frame, the StyleId read below is taken from the Frame's
                // Content rather than from the Frame itself.
                if (sender.GetType() == typeof(Frame))
                {
                    sender = ((Frame)sender).Content;
                }

                var shouldContinue = await _viewModel.OnDisplayFieldTapped();
                // If OnDisplayFieldTapped returns false, nothing is redrawn and _fieldTapped keeps
                // its previous value.
                if (!shouldContinue) return;

                _fieldTapped = ((Element)sender).StyleId;
                ErrorUtil.LUAssert(_fieldTapped != null);

                // The redraw starts at 0.01 opacity. The DrawLayout call ends in
                // ScrollIfNecessary, which restores the old offset and makes the view opaque again
                // before the search below begins.
                await DrawLayout(true);

                View control = null;
                // The new control is looked up by StyleId inside the rebuilt content. The search
                // is tried up to 10 times, 100 ms apart, so it waits about one second at most;
                // after that control stays null.
                for (int i = 0; i < 10; i++)
                {
                    control = ViewUtil.FindViewWithinParentView(_scrollView.Content, _fieldTapped, true);
                    if (control != null)
                    {
                        break;
                    }
                    await Task.Delay(100);
                }

                // -1 marks "control not found". In that case no extra scroll happens, and the view
                // keeps the offset restored by DrawLayout.
                double scrollPosY = -1;
                if (control != null)
                {
                    /*
                     * It's the control that had focus when "edit" was tapped, and now that control is in "display" mode.
                     * Adjust the Y position, so it's approx. where it was in edit mode.
                     * I subtract 44 cause I don't want the control to be at the very top of the page, just below the stack layout at index 0.
                     */
                    scrollPosY = control.Y - 44;
                    // Clamps a control close to the top. For example, a control at Y 30 gives 30 -
                    // 44 = -14, which becomes 0, because negative scroll offsets are not used.
                    if (scrollPosY < 0)
                    {
                        scrollPosY = 0;
                    }

                    _scrollY = scrollPosY;
                }

                if (scrollPosY != -1)
                {
                    // Scrolls to the new _scrollY computed from the control's position.
                    // FocusOnControl then runs on the same StyleId.
                    await ScrollIfNecessary();
                }

                await FocusOnControl(_fieldTapped);
            };

            // LayoutUtil's popup requests are routed to this page's own popup methods, and
            // ContentPage gives it the page to act on.
            _layoutUtilInstance.HidePopupAction = HidePopup;
            _layoutUtilInstance.ShowPopupAction = ShowPopup;
            _layoutUtilInstance.ShowModalPopupAction = ShowModalPopup;
            _layoutUtilInstance.ContentPage = this;

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            this.AddDisposable(() =>
            {
                _viewModel.PropertyChanged -= _viewModel_PropertyChanged;
                BindingContext = null;
            });
        }

        /// <summary>
        /// When SelectedSection changes, finds the header wrapper that DrawLayout tagged
        /// "s:{index}" and scrolls to its Y position. Headers whose shouldDisplay is false are
        /// never added, so selecting such a section does not scroll. The scroll is started but not
        /// awaited.
        /// </summary>
        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(_viewModel.SelectedSection))
            {
                var sectionIndex = _viewModel.GetIndexOfSelectedSection();
                var control = ViewUtil.FindViewWithinParentView(_scrollView.Content, $"s:{sectionIndex}", true);
                if (control != null)
                {
                    _scrollView.ScrollToAsync(0.0, control.Y, true);
                }
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            
            // In create mode with a required record type, the record type sheet is shown and
            // handled before the binding below is set. That handler may draw the layout or pop the
            // page.
            if (_viewModel.LayoutMode == SFLayoutMode.LayoutModeCreate && _viewModel.RecordTypeSelectorRequired())
            {
                await ShowRecordTypeActionSheet();
            }

            BindingContext = _viewModel;
            this.SetBinding(RefreshFieldsProperty, nameof(RefreshFields));
            // The flag is cleared before the await, so each disappearance triggers at most one
            // refresh of changed fields.
            if (_shouldAutoRefresh)
            {
                _shouldAutoRefresh = false;
                await _viewModel.RefreshChangedFieldsIfNecessary();
            }
        }

        /// <summary>
        /// Arms the auto-refresh only when the layout is initialized and in display mode; pages
        /// left in edit or create mode do not refresh on return. UserSession subscriptions are
        /// dropped every time the page disappears.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.UnsubscribeAll<UserSession>();
            if (_viewModel.LayoutInitialized() && _viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay)
            {
                _shouldAutoRefresh = true;
            }
        }

        /// <summary>
        /// Asks the user for a record type when names are available. If there are none, null goes
        /// straight to RecordTypeNameSelected without a prompt. On success the layout is drawn. On
        /// failure the page is popped, and an error is shown only when the user picked a real name.
        /// Choosing Cancel, which returns AppResources.Cancel, pops the page silently.
        /// </summary>
        private async Task ShowRecordTypeActionSheet()
        {
            var recordTypeNames = _viewModel.GetAvailableRecordTypeNames();
            string recordTypeResponse = null;
            if (recordTypeNames.Count > 0)
            {
                recordTypeResponse = await DisplayActionSheet(AppResources.SelectRecordType, AppResources.Cancel, null, recordTypeNames.ToArray());
            }
            var rtSelectionSuccess = await _viewModel.RecordTypeNameSelected(recordTypeResponse);
            if (rtSelectionSuccess)
            {
                await DrawLayout();
            }
            else
            {
                await LUNavigation.PopAsync();
                if (!string.IsNullOrEmpty(recordTypeResponse) && recordTypeResponse != AppResources.Cancel)
                {
                    await ErrorUtil.ShowAlertWithEmailLogs(AppResources.Alert_Title_Error, string.Format(AppResources.ObjectDetailPage_ShowRecordTypeActionSheet_Error_Message, recordTypeResponse));
                }
            }
        }

        /// <summary>
        /// In edit mode with an initialized layout, the top toolbar gets Cancel and Save. These
        /// call the click handlers with null sender and args, which neither handler reads. In every
        /// other state the standard navigation toolbar is used.
        /// </summary>
        protected override View GetTopToolbar()
        {
            if (_viewModel.LayoutInitialized() && _viewModel.InEditMode)
            {
                Action cancelAction = () => { CancelButton_Clicked(null, null); };
                Action saveAction = () => { SaveButton_Clicked(null, null); };
                var tb = new TopToolbar(
                        this,
                        _viewModel.ContextNavTitle,
                        cancelAction, new LabelTextFamily(AppResources.Cancel, Setting.Instance.FontFamilyRegular),
                        saveAction, new LabelTextFamily(AppResources.Save, Setting.Instance.FontFamilyRegular),
                        true);
                return tb;
            }
            else 
            {
                return GetStandardNavigationToolbar(this, _viewModel.ContextNavTitle);
            }
        }

        /// <summary>
        /// Deletes after confirmation on an action sheet with Delete as its destructive choice. The
        /// page is popped only if the view model reports that the delete succeeded. The spinner is
        /// hidden afterwards in both cases.
        /// </summary>
        private void DeleteButton_Clicked(object sender, EventArgs e)
        {
            this.AcquireLock(async () =>
            {
                var actionResponse = await DisplayActionSheet(AppResources.DeleteObject, AppResources.Cancel, AppResources.Delete);
                if (actionResponse == AppResources.Delete)
                {
                    await ActivityPopup.Show(AppResources.ObjectDetailPage_DeleteButton_Clicked_Deleting___);

                    var deleteSucceeded = await _viewModel.DeleteButtonPressedAsync();
                    if (deleteSucceeded)
                    {
                        await LUNavigation.PopAsync();
                    }

                    await ActivityPopup.Hide();
                }
            });
        }


        /// <summary>
        /// Runs validation before anything else. A failed check shows the title and text supplied
        /// by ObjectDidPassValidation, without a spinner. A passed check saves, pops if a trigger
        /// deleted the record, and after a successful save switches to display mode, redraws, and
        /// updates the title.
        /// </summary>
        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                string alertTitle, alertText;
                if (_viewModel.ObjectDidPassValidation(out alertTitle, out alertText))
                {
                    bool showProductChainingAlert = false;
                    await ActivityPopup.Show(AppResources.AttachmentDialog_Save_Saving___);
                    var saveSucceeded = await _viewModel.SaveButtonPressedAsync();
                    // If a trigger deleted the object, the page is popped, the spinner is hidden
                    // and the method returns early.
                    if (await PopIfNecessary(_viewModel.ObjectTrigger.Result))
                    {
                        await ActivityPopup.Hide();
                        return;
                    }

                    // When the save fails, the page keeps its mode and layout; only the spinner is
                    // hidden.
                    if (saveSucceeded)
                    {
                        // Clears LayoutUtil's image cache so that image controls are rebuilt in
                        // the redraw that follows.
                        _layoutUtilInstance.ClearImageCache();
                        // Read before ToggleToDisplayMode runs, so it reflects the mode the save
                        // happened in rather than the mode after the toggle.
                        var objectCreated = _viewModel.LayoutMode == SFLayoutMode.LayoutModeCreate;
                        // The redraw, title update and product chaining happen only when
                        // ToggleToDisplayMode returns true.
                        if (_viewModel.ToggleToDisplayMode())
                        {
                            await DrawLayout(true);
                            Title = _viewModel.NavTitle;
                            UpdatePageTitle(Title);
                            if (objectCreated)
                            {
                                // Product chaining applies only to a newly created record whose
                                // SObjectType is "Opportunity", and only when the setting enables
                                // it. A failure is recorded here and reported after the spinner is
                                // hidden.
                                if (_viewModel.SObjectType == "Opportunity" && Setting.Instance.IsProductChainingEnabled())
                                {
                                    var createProdSucceeded = await _viewModel.SplitPVM.SwitchToRelatedProductsAndCreateProduct();
                                    if (!createProdSucceeded)
                                    {
                                        showProductChainingAlert = true;
                                    }
                                }
                            }
                        }
                    }
                    await ActivityPopup.Hide();
                    if (showProductChainingAlert)
                    {
                        await ErrorUtil.ShowAlertWithEmailLogs(AppResources.ObjectDetailPage_SaveButton_Clicked_Auto_Product_Chaining_Error_Title, AppResources.ObjectDetailPage_SaveButton_Clicked_Auto_Product_Chaining_Error_Message);
                    }
                }
                else
                {
                    await DisplayAlert(alertTitle, alertText, AppResources.OK);
                }
            });
        }

        /// <summary>
        /// Runs on a worker thread, then moves the scroll and the opacity change onto the main
        /// thread. The TaskCompletionSource is set inside that main-thread block, so the returned
        /// task finishes only after the block has run. The ScrollToAsync call itself is not
        /// awaited, so an animated scroll may still be in progress when the task completes. Opacity
        /// 1 undoes the near-transparent start used by DrawLayout(true).
        /// </summary>
        private Task ScrollIfNecessary(bool animatedIn = false)
        {
            return Task.Run(async () =>
            {
                ErrorUtil.LUAssert(_scrollView != null);
                var tcs = new TaskCompletionSource<bool>();
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    _scrollView.ScrollToAsync(0, _scrollY, animatedIn);
                    _scrollView.Opacity = 1.0f;
                    tcs.SetResult(true);
                });
                await tcs.Task;
            });
        }

        /// <summary>
        /// Focuses a field by simulating a tap. It looks the field up in _fieldToControlDict and
        /// runs the Command of the control's first TapGestureRecognizer, with the control as its
        /// parameter. Every failure is only logged. The returned task completes once the
        /// main-thread work is queued, not when it has run.
        /// </summary>
        Task FocusOnControl(string fieldName)
        {
            return Task.Run(() => {
                if (string.IsNullOrEmpty(fieldName))
                {
                    log.Warn("ObjectDetailPage: Failed to focus on field (" + _viewModel?.SObjectType + ", " + fieldName + ")");
                    return;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The StyleId passed in carries the "Detail_Field:" prefix set by
                    // GetStyleIdForDetailFieldName. It goes through TryReplace with that prefix so
                    // it can match the bare field names used as map keys: "Detail_Field:Name"
                    // becomes "Name".
                    fieldName = fieldName.TryReplace("Detail_Field:", "");
                    FieldInfoAndControl fieldInfoAndControl;
                    if (!_fieldToControlDict.TryGetValue(fieldName, out fieldInfoAndControl))
                    {
                        log.Warn("ObjectDetailPage: Failed to focus on field (" + _viewModel?.SObjectType + ", " + fieldName + ")");
                        return;
                    }

                    View control = fieldInfoAndControl.control;
                    if (control == null)
                    {
                        log.Warn("ObjectDetailPage: control is null for field (" + _viewModel?.SObjectType + ", " + fieldName + ") ...");
                        return;
                    }

                    bool didFindRecognizer = false;
                    // Only the first TapGestureRecognizer counts. If it has no Command, the search
                    // stops with failure even when later recognizers exist.
                    foreach (IGestureRecognizer gr in control.GestureRecognizers)
                    {
                        if (gr is TapGestureRecognizer)
                        {
                            TapGestureRecognizer tapGesture = (TapGestureRecognizer)gr;
                            if (tapGesture.Command == null)
                            {
                                // Must be the pan gesture recognizer... so putting focus fails
                                didFindRecognizer = false;
                                break;
                            }
                            else
                            {
                                tapGesture.Command.Execute(control);
                                didFindRecognizer = true;
                                break;
                            }
                        }
                    }

                    if (!didFindRecognizer)
                    {
                        log.Warn("ObjectDetailPage: Failed to focus on field, no control(" + _viewModel?.SObjectType + ", " + fieldName + ")");
                    }
                });
            });
        }

        /// <summary>
        /// If the user changed anything, asks before discarding. The mode is read before
        /// CancelButtonPressed, so that after a successful cancel a create pops the page, an edit
        /// redraws, and display mode does nothing further. When CancelButtonPressed returns false,
        /// only the spinner is shown and hidden.
        /// </summary>
        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                Action cancelAction = async () => {
                    log.Info("DetailPage: Cancelling Edit/Create " + _viewModel.SObjectType);

                    await ActivityPopup.Show(AppResources.ObjectDetailPage_CancelButton_Clicked_Cancelling___);

                    var layoutModeBeforeCancel = _viewModel.LayoutMode;

                    if (_viewModel.CancelButtonPressed())
                    {
                        if (layoutModeBeforeCancel == SFLayoutMode.LayoutModeCreate)
                        {
                            await LUNavigation.PopAsync();
                        }
                        else if (layoutModeBeforeCancel == SFLayoutMode.LayoutModeEdit)
                        {
                            await DrawLayout(true);
                        }
                    }

                    await ActivityPopup.Hide();
                };

                if (_viewModel.UserMadeAChange)
                {
                    var alertResponse = await DisplayAlert(null, AppResources.DiscardUnsavedChanges, AppResources.DiscardChanges, AppResources.Cancel);
                    if (alertResponse)
                    {
                        cancelAction();
                    }
                }
                else
                {
                    cancelAction();
                }
            });
        }

        /// <summary>
        /// In edit mode the hardware back button is consumed: it only closes an active popup, and
        /// leaving edit mode goes through Cancel or Save. Outside edit mode the base handling
        /// applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_viewModel.InEditMode)
            {
                if (PopupList.IsPopupActive)
                {
                    HidePopup();
                }
                return true;
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Lets the split view pop its own navigation first; when it does, the page itself stays.
        /// Otherwise the NoLockout variant runs, because this code already runs inside
        /// AcquireLockAsync.
        /// </summary>
        protected override async Task BackButtonAction()
        {
            await this.AcquireLockAsync(async () =>
            {
                var poppedMasterDetail = await _viewModel.SplitPVM.PopSplitNavigation();
                if (poppedMasterDetail)
                    return;
                await BackButtonActionNoLockout();
            });
        }

        /// <summary>
        /// Each coalesced size change rebuilds the whole layout hidden. Column widths are
        /// recalculated from PageWidth, and the saved scroll offset is restored.
        /// </summary>
        public override async Task OnSizeAllocatedCoalesced(int width, int height)
        {
            await base.OnSizeAllocatedCoalesced(width, height);
            await DrawLayout(true);
        }


        /// <summary>
        /// Rebuilds all of the page's content from the view model: a new scroll view holding one
        /// stack of section headers and row grids, plus a new bottom toolbar. Field controls are
        /// recorded in _fieldToControlDict as they are built. With startHidden, the new scroll view
        /// stays nearly invisible until ScrollIfNecessary at the end has restored _scrollY.
        /// </summary>
        protected async override Task DrawLayout(bool startHidden = false)
        {
            await base.DrawLayout(startHidden);

            _currentControl = null;
            _fieldToControlDict.Clear();
            
            // Empties the old content stack before the scroll view is replaced, so the old field
            // views are detached from it.
            if (_scrollView != null && _scrollView.Content != null)
            {
                StackLayout stackLayout = (StackLayout)_scrollView.Content;
                stackLayout.Children.Clear();
            }

            // A hidden start uses opacity 0.01 rather than 0. The mode picks the AutomationId:
            // display gets "Page_Detail_{type}", edit and create get "..._Edit".
            _scrollView = new ScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                Opacity = startHidden ? 0.01 : 1.0,
                AutomationId = _viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay ? $"Page_Detail_{_viewModel.SObjectType}" : $"Page_Detail_{_viewModel.SObjectType}_Edit"
            };

            // Keeps _scrollY in step with the user's scrolling, so the next rebuild can return to
            // the same place. Each rebuild subscribes to its new scroll view and registers a
            // matching removal.
            void scrollView_Scrolled(object s, ScrolledEventArgs e)
            {
                _scrollY = _scrollView.ScrollY;
            }

            _scrollView.Scrolled += scrollView_Scrolled;
            this.AddDisposable(() =>
            {
                _scrollView.Scrolled -= scrollView_Scrolled;
            });

            StackLayout topLevelStack = new StackLayout
            {
                AutomationId = _viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay ? $"Page_Detail_{_viewModel.SObjectType}" : $"Page_Detail_{_viewModel.SObjectType}_Edit",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = _viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay ?
                                    PulsarStyle.MainBackgroundColor :
                                    PulsarStyle.SObjectEditBackgroundColor
            };

            // Content is built unless this is create mode, a record type must still be chosen, and
            // the layout is not initialized. In that case only an empty stack and the toolbar are
            // shown, and ShowRecordTypeActionSheet draws again after the choice.
            if (_viewModel.LayoutMode != SFLayoutMode.LayoutModeCreate || !_viewModel.RecordTypeSelectorRequired() || _viewModel.LayoutInitialized())
            {

                if (_viewModel.LayoutInitialized())
                {
                    try
                    {
                        // The record is added to the recent list only when it has a non-empty
                        // SObjectId.
                        if (!string.IsNullOrEmpty(_viewModel.SObjectId)) {
                            App.currentSession.AddRecentListItem(_viewModel.SObjectType, _viewModel.SObjectId);
                        }
                        // InitializationAction runs before HeadingStructs and the row and field
                        // queries are read.
                        _viewModel.InitializationAction();

                        var headingStructs = _viewModel.HeadingStructs;

                        for (var sectionIndex = 0; sectionIndex < headingStructs.Count; sectionIndex++)
                        {
                            var headerString = headingStructs[sectionIndex].headingString;

                            var headerLabel = new LULabel()
                            {
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Text = headerString,
                                BackgroundColor = Color.Transparent,
                                FontSize = PulsarStyle.SObjectSectionHeaderFontSize,
                                FontFamily = PulsarStyle.SObjectSectionHeaderFontFamily,
                                TextColor = PulsarStyle.SObjectSectionHeaderTextColor
                            };

                            var headerFrame = new Frame
                            {
                                Content = headerLabel,
                                Padding = new Thickness(5.0, 2.0),
                                BackgroundColor = PulsarStyle.SObjectSectionHeaderBackgroundColor,
                                VerticalOptions = LayoutOptions.Center,
                                CornerRadius = 0
                            };

                            // The wrapper's StyleId "s:{sectionIndex}" is what
                            // _viewModel_PropertyChanged searches for to scroll to a section. The
                            // wrapper is added only when shouldDisplay is true, but the section's
                            // rows are drawn either way.
                            var headerWrapper = new StackLayout
                            {
                                MinimumHeightRequest = PulsarStyle.SObjectSectionHeaderHeight,
                                VerticalOptions = LayoutOptions.StartAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Vertical,
                                StyleId = $"s:{sectionIndex}"
                            };
                            headerWrapper.Children.Add(headerFrame);

                            if (headingStructs[sectionIndex].shouldDisplay)
                            {
                                topLevelStack.Children.Add(headerWrapper);
                            }

                            var numRows = _viewModel.numberOfRowsInSection(sectionIndex);

                            for (var rowIndex = 0; rowIndex < numRows; rowIndex++)
                            {
                                var rowFieldList = _viewModel.fieldsForSectionAndRow(sectionIndex, rowIndex);

                                // Each row becomes one Grid. Every field goes into grid row 0, in
                                // the column given by its ItemIndex.
                                var cellGrid = new Grid()
                                {
                                    VerticalOptions = LayoutOptions.Start,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Padding = new Thickness(8.0, 0.0, 0.0, 0.0),
                                    BackgroundColor = _viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay ?
                                                        PulsarStyle.MainBackgroundColor :
                                                        PulsarStyle.SObjectEditBackgroundColor,
                                    RowSpacing = 0
                                };

                                for (var fieldIndex = 0; fieldIndex < rowFieldList.Count; fieldIndex++)
                                {
                                    var fieldInfo = rowFieldList[fieldIndex];
                                    var styleId = $"{STYLEID_VERTICAL}{fieldInfo.ItemIndex}";
                                    StackLayout verticalContainerLayout = null;
                                    // Fields of one row that share an ItemIndex share a container.
                                    // With two fields at ItemIndex 1, the second finds "vertical1"
                                    // and stacks its label and control under the first.
                                    foreach (var view in cellGrid.Children)
                                    {
                                        if (view.StyleId == styleId)
                                        {
                                            verticalContainerLayout = (StackLayout)view;
                                            break;
                                        }
                                    }

                                    if (verticalContainerLayout == null)
                                    {
                                        verticalContainerLayout = new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            StyleId = styleId,
                                            Spacing = 0
                                        };
                                    }

                                    var fieldLabel = new LULabel
                                    {
                                        Text = fieldInfo.Label,
                                        FontSize = PulsarStyle.ComponentLabelFontSize,
                                        FontFamily = PulsarStyle.ComponentLabelFontFamily,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        HeightRequest = PulsarStyle.ComponentHeaderLabelHeight,
                                        HorizontalTextAlignment = TextAlignment.Start,
                                        VerticalTextAlignment = TextAlignment.End
                                    };

                                    string linkString = null;
                                    string labelStyleId = null;
                                    // The view model decides whether the label is a link and
                                    // supplies linkString. A rich text area field always gets a
                                    // link, even when the view model declines.
                                    var labelLinkEnabled = _viewModel.ShouldEnableLabelLink(fieldInfo, out linkString, out labelStyleId);
                                    if (!labelLinkEnabled)
                                    {
                                        labelLinkEnabled = (fieldInfo.ExtraTypeInfo == "richtextarea");
                                    }

                                    // Links are active only in display mode. There the label is
                                    // colored and underlined and gets a tap handler; in every
                                    // other case it uses the normal label color.
                                    if (_viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay && labelLinkEnabled)
                                    {
                                        bool isRichText = (fieldInfo.ExtraTypeInfo == "richtextarea");
                                        if (isRichText)
                                        {
                                            var rawValueString = _viewModel.RawValueForFieldInMemoryExceptNumeric(fieldInfo.Name);
                                            if (LayoutUtil.ShouldRewriteImgTags(fieldInfo))
                                            {
                                                rawValueString = await LayoutUtil.RewriteImgTagsForLocalViewing(fieldInfo, rawValueString);
                                                linkString = $"RichTextField://{rawValueString}";
                                            }
                                            labelStyleId = fieldInfo.Name;
                                        }

                                        fieldLabel.TextColor = Setting.Instance.colorForLinks;
                                        fieldLabel.IsUnderlined = true;
                                        TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                                        async void tapGesture_Tapped(object s, EventArgs e)
                                        {
                                            await this.AcquireLockAsync(async () => {
                                                if (linkString != null && linkString.IndexOf("RichTextField://") == 0)
                                                {
                                                    await _layoutUtilInstance.RichTextLabelTapHandler(fieldInfo, linkString);
                                                }
                                                else
                                                {
                                                    await ActivityPopup.Show(AppResources.ObjectDetailPage_DrawLayout_Opening___);
                                                    var page = await _viewModel.PageForLabelTap(fieldInfo, linkString);
                                                    if (page != null)
                                                    {
                                                        await LUNavigation.PushAsync(page);
                                                    }
                                                    await ActivityPopup.Hide();
                                                }
                                            });
                                        }

                                        tapGestureRecognizer.Tapped += tapGesture_Tapped;
                                        this.AddDisposable(() =>
                                        {
                                            tapGestureRecognizer.Tapped -= tapGesture_Tapped;
                                        });
                                        fieldLabel.GestureRecognizers.Add(tapGestureRecognizer);
                                        fieldLabel.StyleId = fieldInfo.Name; // For UI Testing purposes
                                        fieldLabel.AutomationId = fieldLabel.StyleId;
                                    }
                                    else
                                    {
                                        fieldLabel.TextColor = Setting.Instance.labelTextColor;
                                    }

                                    verticalContainerLayout.Children.Add(fieldLabel);

                                    // A field can be edited only when the record is updateable,
                                    // the page is in edit mode, and the field is not a Pulsar
                                    // formula field. Updateable alone allows editing. Createable
                                    // allows it only in create mode, so a field that is createable
                                    // but not updateable gets an edit control only while the
                                    // record is being created. BespokeShouldDisplayField can still
                                    // clear both flags.
                                    var editable = _viewModel.IsUpdateable && _viewModel.InEditMode
                                                    && !_viewModel.IsPulsarFormulaField(fieldInfo.Name);
                                    var isEditable = editable && fieldInfo.Updateable;
                                    var isCreatable = editable && fieldInfo.Createable && _viewModel.LayoutMode == SFLayoutMode.LayoutModeCreate;
                                    var shouldDisplayField = BespokeShouldDisplayField(fieldInfo, ref isCreatable, ref isEditable);
                                    if (isEditable || isCreatable)
                                    {
                                        View tappableControl = null;
                                        // The edit control and its tappable part can differ. The
                                        // StyleId goes on the control, while the map stores the
                                        // tappable part, whose tap Command FocusOnControl
                                        // executes. controlParent is taken from the tappable
                                        // part's parent, falling back to the control's parent.
                                        var control = _layoutUtilInstance.AddControlForEditField(fieldInfo, verticalContainerLayout, ref _fieldTapped, out tappableControl);

                                        var controlContainer = new FieldInfoAndControl();
                                        controlContainer.fieldInfo = fieldInfo;
                                        controlContainer.controlParent = tappableControl.Parent ?? control.Parent;
                                        control.StyleId = GetStyleIdForDetailFieldName(fieldInfo.Name);
                                        controlContainer.control = tappableControl;
                                        _fieldToControlDict[fieldInfo.Name] = controlContainer;

                                        // Only the first match in layout order becomes the current
                                        // control. A field matches when it has no parent and its
                                        // name equals _fieldTapped, or when its ParentFieldName
                                        // equals _fieldTapped.
                                        if (_currentControl == null)
                                        {
                                            if ((fieldInfo.ParentFieldName == null && fieldInfo.Name == _fieldTapped) || 
                                                (fieldInfo.ParentFieldName == _fieldTapped))
                                            {
                                                _currentField = fieldInfo;
                                                _currentControl = control;
                                            }
                                        }
                                    }
                                    else if (shouldDisplayField)
                                    {
                                        var display = await _layoutUtilInstance.AddControlForDisplayField(fieldInfo, verticalContainerLayout, _viewModel.IsUpdateable);

                                        var controlContainer = new FieldInfoAndControl();
                                        controlContainer.fieldInfo = fieldInfo;
                                        controlContainer.controlParent = display.Parent;
                                        // A compound display field gets the StyleId of its last
                                        // subcomponent and is mapped under both names. With
                                        // subcomponents [A, B], the StyleId is "Detail_Field:B",
                                        // and both the field name and "B" lead to the same entry.
                                        display.StyleId = GetStyleIdForDetailFieldName(controlContainer.fieldInfo.Name, fieldInfo.SubComponents);
                                        controlContainer.control = display;
                                        _fieldToControlDict[fieldInfo.Name] = controlContainer;
                                        if (fieldInfo.SubComponents != null && fieldInfo.SubComponents.Count > 0) {
                                            var lastSubField = fieldInfo.SubComponents[fieldInfo.SubComponents.Count - 1];
                                            _fieldToControlDict[lastSubField.Name] = controlContainer;
                                        }

                                        // In display mode, a bottom border line is added under
                                        // each shown field that is not a placeholder.
                                        if (_viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay && !fieldInfo.PlaceHolder)
                                        {
                                            var lineBottom = ViewUtil.BorderLine(PulsarStyle.ComponentBorderColor, LayoutOptions.End);
                                            lineBottom.Margin = new Thickness(0, 4, 0, 0);
                                            verticalContainerLayout.Children.Add(lineBottom);
                                        }
                                    }
                                    else
                                    {
                                        // A field that is neither editable nor displayed empties
                                        // its container, including the label added above. The
                                        // container is still placed in the grid, so the column
                                        // position is kept.
                                        verticalContainerLayout.Margin = 0.0;
                                        verticalContainerLayout.Spacing = 0;
                                        verticalContainerLayout.Children.Clear();
                                    }

                                    if (!cellGrid.Children.Contains(verticalContainerLayout))
                                    {
                                        cellGrid.Children.Add(verticalContainerLayout, fieldInfo.ItemIndex, 0);
                                    }
                                    // After every field, each non-Checkbox view in each column is
                                    // set to PageWidth divided by the current column count.
                                    // Earlier columns therefore shrink as later ones appear: with
                                    // PageWidth 600, one column is 600 wide, and two columns are
                                    // 300 each.
                                    var numCols = cellGrid.Children.Count;
                                    foreach (StackLayout horizontalStack in cellGrid.Children)
                                    {
                                        foreach (var view in horizontalStack.Children)
                                        {
                                            if (!(view is Checkbox))
                                            {
                                                view.WidthRequest = PageWidth / numCols;
                                            }
                                        }
                                    }

                                    // The grid is added once per row.
                                    if (!topLevelStack.Children.Contains(cellGrid))
                                    {
                                        topLevelStack.Children.Add(cellGrid);
                                    }
                                    verticalContainerLayout = null;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception ends the build for the remaining sections. The stack built
                        // so far is still shown, with the toolbar below it.
                        log.Error($"Exception in ObjectDetailPage.DrawLayout() : {ex}");
                    }
                }
                else
                {
                    log.Error("Layout is not initialized!");
                    // An uninitialized layout replaces the whole page content with an alert box
                    // and returns before the toolbar or scroll view is added. OK pops the page
                    // modally or normally, matching how it was shown.
                    var errorView = ErrorUtil.AlertBox(this, AppResources.MultiEditPage_DrawLayout_Layout_Issue, AppResources.MultiEditPage_DrawLayout_There_was_an_issue_displaying_the_layout_for_this_object__Please_send_logs_, AppResources.OK, () => {
                        var _ = IsModal ? LUNavigation.PopModalAsync() : LUNavigation.PopAsync();
                    });
                    Content = errorView;
                    return;
                }
            }

            // The toolbar is built for the current mode. The scroll view and then the toolbar are
            // appended to MainLayout, and the saved offset is restored last.
            _bottomToolbar = new BottomToolbar();
            AddBottomToolbarItems(_bottomToolbar);

            _scrollView.Content = topLevelStack;
            MainLayout.Children.Add(_scrollView);
            MainLayout.Children.Add(_bottomToolbar);

            await ScrollIfNecessary();  
        }

        /// <summary>
        /// Special display rules that apply only to Event records; every other object and field
        /// returns true with the flags unchanged. The IsRecurrence and IsRecurrence2 fields can
        /// never be edited and are shown read-only only when either in-memory flag is set. An empty
        /// value counts as false, so with both values empty neither field is shown.
        /// </summary>
        private bool BespokeShouldDisplayField(SFLayoutFieldInfo fieldInfo, ref bool isCreatable, ref bool isEditable)
        {
            var isRecurrenceField = fieldInfo.Name == "IsRecurrence" || fieldInfo.Name == "IsRecurrence2";
            if (_viewModel.SObjectType == "Event" && isRecurrenceField)
            {
                var isRecurrenceStr = _viewModel.RawValueForFieldInMemoryExceptNumeric("IsRecurrence");
                var isRecurrence = isRecurrenceStr.Length > 0 ? BoolUtil.ToBoolean(isRecurrenceStr) : false;

                var isRecurrence2Str = _viewModel.RawValueForFieldInMemoryExceptNumeric("IsRecurrence2");
                var isRecurrence2 = isRecurrence2Str.Length > 0 ? BoolUtil.ToBoolean(isRecurrence2Str) : false;

                var isAnyRecurrence = isRecurrence || isRecurrence2;
                // This cannot be edited directly, so disable editing it
                if (isEditable || isCreatable)
                {
                    isEditable = false;
                    isCreatable = false;
                    if (!isAnyRecurrence)
                    {
                        return false;
                    }
                }

                return isAnyRecurrence;
            }
            else if (_viewModel.SObjectType == "Event" && fieldInfo.Name == "RecurrenceActivityId")
            {
                var isRecurrenceStr = _viewModel.RawValueForFieldInMemoryExceptNumeric("IsRecurrence");
                var isRecurrence = isRecurrenceStr.Length > 0 ? BoolUtil.ToBoolean(isRecurrenceStr) : false;

                var isRecurrence2Str = _viewModel.RawValueForFieldInMemoryExceptNumeric("IsRecurrence2");
                var isRecurrence2 = isRecurrence2Str.Length > 0 ? BoolUtil.ToBoolean(isRecurrence2Str) : false;

                var isAnyRecurrence = isRecurrence || isRecurrence2;
                if (isAnyRecurrence || _viewModel.LayoutMode == SFLayoutMode.LayoutModeCreate)
                {
                    return false;
                }
                else
                {
                    var recurrenceActivityId = _viewModel.FormattedValueForFieldInMemory("RecurrenceActivityId");
                    if (string.IsNullOrWhiteSpace(recurrenceActivityId))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the "Detail_Field:" StyleId, using the last subcomponent's name when there is
        /// one. ("Address", [Street, City]) gives "Detail_Field:City"; with no subcomponents it
        /// gives "Detail_Field:Address". The edit paths call it without subcomponents.
        /// </summary>
        private string GetStyleIdForDetailFieldName(string fieldName, List<SFLayoutFieldInfo> subComponents = null)
        {
            if (subComponents != null && subComponents.Count > 0)
            {
                SFLayoutFieldInfo subField = subComponents[subComponents.Count - 1];
                return "Detail_Field:" + subField.Name;
            }
            else
            {
                return "Detail_Field:" + fieldName;
            }
        }
        /// <summary>
        /// Rebuilds the controls of the named fields in place, at their old position in the parent,
        /// without a full redraw. Names missing from the map are skipped. Outside display mode an
        /// edit control is built, except for Pulsar formula fields, which get a display control.
        /// The map entry then points at the new control.
        /// </summary>
        public override async Task RefreshLayoutFields(HashSet<string> fieldList)
        {
            var useEditControl = !(_viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay);
            
            foreach (string field in fieldList)
            {
                if (_fieldToControlDict.ContainsKey(field))
                {
                    FieldInfoAndControl fic = _fieldToControlDict[field];

                    View control = fic.control;
                    StackLayout container = fic.controlParent as StackLayout;

                    if (useEditControl)
                    {
                        // Most control types are contained in StackLayout or Frame, but have to handle null values
                        Frame parentFrame = container.Parent as Frame;
                        // An edit control whose Frame carries the same StyleId is replaced inside
                        // the Frame's parent stack, so the whole Frame is swapped out. When no
                        // such Frame exists, a warning is logged and the stored parent is used.
                        if (parentFrame != null && parentFrame.Parent is StackLayout && parentFrame.StyleId == control.StyleId)
                        {
                            // This is an SFDC Frame that happens to wrapper some controls ... use the container returned from 
                            // the AddControlForEditField() method
                            container = parentFrame.Parent as StackLayout;
                        }
                        else
                        {
                            log.Warn("** Did not find Frame parent of edit control " + field);
                        }
                    }

                    var childIndex = container.Children.IndexOf(control);
                    container.Children.Remove(control);

                    // LayoutUtil needs a parent to add the new control to. This StackLayout is
                    // only a temporary holder; the control is inserted into the real container
                    // below.
                    var sfLayout = new StackLayout();

                    View tappableControl = null;
                    View newControl;
                    if (useEditControl && !_viewModel.IsPulsarFormulaField(fic.fieldInfo.Name))
                    {
                        newControl = _layoutUtilInstance.AddControlForEditField(fic.fieldInfo, sfLayout, ref _fieldTapped, out tappableControl);
                    }
                    else
                    {
                        var display = await _layoutUtilInstance.AddControlForDisplayField(fic.fieldInfo, sfLayout, _viewModel.IsUpdateable);
                        newControl = display;
                    }
                    newControl.StyleId = GetStyleIdForDetailFieldName(fic.fieldInfo.Name); // For UI Testing purposes
                    // The stored control may not be a direct child of the container, for example
                    // when the map holds the tappable part of a compound edit control. The old
                    // view is then found by the new StyleId, and its index is reused.
                    if (childIndex < 0)
                    {
                        var existingField = container.FindChildViewWithStyleId(newControl.StyleId);
                        bool didRemoveExistingField = false;
                        ErrorUtil.LUAssert(existingField != null);
                        if (existingField != null)
                        {
                            childIndex = container.Children.IndexOf(existingField);
                            didRemoveExistingField = container.Children.Remove(existingField);
                        }

                        if (!didRemoveExistingField)
                        {
                            log.Warn("RefreshLayoutFields: Did not remove expected child field : " + newControl.StyleId + " ... UI may appear 'weird'");
                            ErrorUtil.LUAssert(false);
                        }
                    }

                    // If no position was found, the new control is appended at the end of the
                    // container.
                    if (childIndex < 0)
                    {
                        container.Children.Add(newControl);
                    }
                    else
                    {
                        container.Children.Insert(childIndex, newControl);
                    }

                    // Stores the tappable part when there is one, so FocusOnControl can still run
                    // its tap Command; otherwise it stores the new control. controlParent is left
                    // as it was.
                    fic.control = tappableControl != null ? tappableControl : newControl;
                    _fieldToControlDict[field] = fic;
                    tappableControl = null;
                }
            }
        }

        /// <summary>
        /// An invisible filler that expands to take spare width. It centers the delete button and
        /// pushes the display-mode buttons away from the left-hand toggle button.
        /// </summary>
        private BoxView CreateToolbarExpander()
        {
            var toolbarExpander = new BoxView()
            {
                Opacity = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            return toolbarExpander;
        }

        /// <summary>
        /// A glyph label whose tap toggles the master pane through the view model. A placeholder,
        /// or a parent ObjectSplitPage that disallows toggling, gets no tap handler and opacity 0
        /// but still takes its space. A missing parent or view model does not count as disallowed,
        /// because null is not equal to false.
        /// </summary>
        private View CreateContextMenuToolbarButton(bool isPlaceholder = false)
        {
            var contextMenuButton = new LULabel()
            {
                Text = $"{Icons.NomNomNom}",
                TextColor = Color.Black,
                FontFamily = Setting.Instance.FontFamilyBold,
                FontSize = PulsarStyle.ToolbarContextMenuButtonFontSize,
                WidthRequest = PulsarStyle.ToolbarContextMenuButtonWidth,
                HeightRequest = PulsarStyle.ToolbarContextMenuButtonHeight,
                AutomationId = "Button_NomNomNom",
                VerticalOptions = LayoutOptions.Center
            };

            var parent = this.Parent as ObjectSplitPage;
            if (parent?.ViewModel?.AllowToggleMaster == false)
            {
                isPlaceholder = true;
            }

            if (!isPlaceholder)
            {
                contextMenuButton.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(() =>
                    {
                        _viewModel.ToggleMaster();
                    })
                });
            }

            var wrapper = new ContentView()
            {
                Content = contextMenuButton,
                Padding = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };

            if (isPlaceholder)
            {
                wrapper.Opacity = 0;
            }

            return wrapper;
        }

        /// <summary>
        /// Rebuilds the toolbar for the current mode. Display mode gets the toggle button, a
        /// filler, each optional button whose getter returned one, and an edit button that is
        /// always added. Edit mode gets a centered delete button only when the record is deleteable
        /// and the layout is initialized. Create mode leaves the toolbar empty.
        /// </summary>
        private void AddBottomToolbarItems(StackLayout bottomToolbar)
        {
            bottomToolbar.Children.Clear();
            if (_viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay)
            {
                var toggleMasterButton = CreateContextMenuToolbarButton();
                bottomToolbar.Children.Add(toggleMasterButton);
                bottomToolbar.Children.Add(CreateToolbarExpander());

                var customButtons = GetCustomButtons();
                if (customButtons != null)
                {
                    bottomToolbar.Children.Add(customButtons);
                }

                var customLinks = GetCustomLinks();
                if (customLinks != null)
                {
                    bottomToolbar.Children.Add(customLinks);
                }

                var signatureButton = GetSignatureCaptureButton();
                if (signatureButton != null)
                {
                    bottomToolbar.Children.Add(signatureButton);
                }

                var barcodeButton = GetBarcodeScannerButton();
                if (barcodeButton != null)
                {
                    bottomToolbar.Children.Add(barcodeButton);
                }

                var documentButton = GetDocumentButtons();
                if (documentButton != null)
                {
                    bottomToolbar.Children.Add(documentButton);
                }

                var chatterButton = GetChatterButton();
                if (chatterButton != null)
                {
                    bottomToolbar.Children.Add(chatterButton);
                }

                
                var editButton = getEditButton();
                if (editButton != null)
                {
                    bottomToolbar.Children.Add(editButton);
                }
            }
            else if (_viewModel.IsDeleteable && _viewModel.LayoutInitialized() && _viewModel.LayoutMode == SFLayoutMode.LayoutModeEdit)
            {
                var deleteButton = new LightningIconButton(this, LightningUtilityIcon.UtilityDelete, AppResources.Delete, true)
                {
                    AutomationId = "Button_Delete",
                    TextColor = Setting.Instance.colorForDestructiveAction,
                    BackgroundColor = Color.Transparent,
                    FontSize = Setting.Instance.toolbarIconSize,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                deleteButton.Clicked += DeleteButton_Clicked;
                this.AddDisposable(() =>
                {
                    deleteButton.Clicked -= DeleteButton_Clicked;
                });

                bottomToolbar.Children.Add(CreateToolbarExpander());
                bottomToolbar.Children.Add(deleteButton);
                bottomToolbar.Children.Add(CreateToolbarExpander());
            }
        }

        private View GetChatterButton()
        {
            // Shown only when ChatterUtil allows it for this object type. A tap opens a
            // ChatterListPage for "FeedItem" scoped to this record's id, and the hud is hidden
            // after the push on the main thread.
            if (ChatterUtil.ShouldShowToolbarButton(_viewModel.SObjectType))
            {
                var image = new Image
                {
                    Source = ImageSource.FromFile(App.ImageDirectory + "chatter_30.png"),
                    Aspect = Aspect.AspectFit,
                    WidthRequest = 30,
                    HeightRequest = 30,
                    AutomationId = "Button_Chatter"
                };

                var wrapper = new ContentView()
                {
                    Content = image,
                    Padding = new Thickness(10, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                wrapper.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(async () =>
                    {
                        await this.AcquireLockAsync(async () =>
                        {
                            var hud = await ViewUtil.ShowHudIfPossible(AppResources.ObjectDetailPage_GetChatterButton_Preparing_Layout___);

                            var clpvm = new ChatterListPageViewModel("FeedItem");
                            clpvm.ParentId = _viewModel.SObjectId;
                            await Hlp.MainThreadActionAsync(async () =>
                            {
                                Page page = new ChatterListPage(clpvm, true);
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
                    })
                });
                return wrapper;
            }

            return null;
        }

        /// <summary>
        /// Goes through the same OnDisplayFieldTapped check as a field tap and redraws hidden when
        /// it returns true. Because _fieldTapped is not set here, no field gets scrolled to or
        /// focused.
        /// </summary>
        private View getEditButton()
        {

            var labelFieldEdit = PulsarStyle.GetIcon("Utility", "Edit", Setting.Instance.toolbarIconSize);
            labelFieldEdit.TextColor = PulsarStyle.LinkColor;
            labelFieldEdit.BackgroundColor = PulsarStyle.BottomToolbarBackgroundColor;
            labelFieldEdit.AutomationId = "Button_Edit"; // For UI Testing purposes

            var tbContent = new ContentView()
            {
                Content = labelFieldEdit,
                Padding = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.Center
            };

            tbContent.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await this.AcquireLockAsync(async () =>
                    {
                        if (await _viewModel.OnDisplayFieldTapped())
                        {
                            await DrawLayout(true);
                        }
                    });
                })
            });
            return tbContent;
        }

        private bool IsObjectInSet(string setting)
        {
            return _viewModel.IsObjectInSet(setting);
        }

        /// <summary>
        /// Shown only when signature capture is enabled for this object. A PSL expression
        /// configured for the object and record type runs first. The capture page opens only when
        /// that result is validated; a null result blocks it, and with no expression configured
        /// capture is always allowed.
        /// </summary>
        private View GetSignatureCaptureButton()
        {
            if ( ! IsObjectInSet(Setting.kPulsarSettingSignatureCaptureEnabled))
            {
                return null;
            }

            var image = new Image
            {
                Source = ImageSource.FromFile(App.ImageDirectory + "Sig.png"),
                Aspect = Aspect.AspectFit,
                WidthRequest = 30,
                HeightRequest = 30,
                AutomationId = "Button_SignatureCapture"
            };

            var wrapper = new ContentView()
            {
                Content = image,
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center
            };

            wrapper.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await this.AcquireLockAsync(async () =>
                    {
                        var allowed = true;
                        var pslLimiter = Setting.Instance.GetBeforeSignatureCapturePSLForSObjectTypeAndRecordTypeId(
                            _viewModel.SObjectType,
                            _viewModel.RecordTypeId);

                        if ( ! string.IsNullOrWhiteSpace(pslLimiter))
                        {
                            var pslResult = await new PSL(_viewModel).Execute(
                                pslLimiter, AppResources.ObjectDetailPage_GetSignatureCaptureButton_Before_Add_Signature);
                            allowed = pslResult?.IsValidated ?? false;
                        }

                        if (allowed) 
                        {
                            var signaturePagePopup = new SignatureCapturePage(
                            _viewModel,
                            null,
                            null);
                            await LUNavigation.PushAsync(signaturePagePopup);
                        }
                    });
                })
            });
            return wrapper;
        }

        private View GetBarcodeScannerButton()
        {
            // Shown only when barcode scanning is enabled for this object. The view model supplies
            // the scanner page, which is pushed under the lock.
            if ( ! IsObjectInSet(Setting.kPulsarSettingBarcodeScannerEnabled))
            {
                return null;
            }

            var image = new Image
            {
                Source = ImageSource.FromFile(App.ImageDirectory + "Scan.png"),
                Aspect = Aspect.AspectFit,
                WidthRequest = 30,
                HeightRequest = 30,
                AutomationId = "Button_BarCodeScanner"
            };

            var wrapper = new ContentView()
            {
                Content = image,
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center
            };

            wrapper.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await this.AcquireLockAsync(async () =>
                    {
                        var barcodeScannerPagePopup = _viewModel.GetBarcodeScannerPage();
                        
                        await LUNavigation.PushAsync(barcodeScannerPagePopup);
                    });
                })
            });
            return wrapper;
        }

        /// <summary>
        /// Offers the view model's custom buttons in an action sheet with no title and no cancel
        /// button. A null or Cancel answer does nothing. The label is turned back into an index
        /// with IndexOf, so duplicate labels always run the first match. If the action's result
        /// reports a deletion, the page is popped. This handler does not take the lock.
        /// </summary>
        private View GetCustomButtons()
        {
            var customButtonLabelList = _viewModel.CustomButtonLabelList();
            if (customButtonLabelList != null && customButtonLabelList.Count > 0)
            {
                var buttonIcon = Setting.Instance.GetCustomButtonsIcon(_viewModel.SObjectType);

                var tbContent = new ContentView()
                {
                    Content = buttonIcon,
                    Padding = new Thickness(10, 0, 10, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                tbContent.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(async () =>
                    {
                        var actionResponse = await DisplayActionSheet("", null, null, customButtonLabelList.ToArray());
                        if (actionResponse == null || actionResponse == AppResources.Cancel)
                            return;

                        var buttonIndex = customButtonLabelList.IndexOf(actionResponse);
                        if (buttonIndex != -1)
                        {

                            var pslResult = await _viewModel.CustomButtonExecuteAction(buttonIndex);
                            await PopIfNecessary(pslResult);
                        }
                    })
                });
                return tbContent;
            }
            return null;
        }

        /// <summary>
        /// Works like the custom buttons, but the chosen index yields a link. Links that SFDCUtil
        /// recognizes are turned into authenticated URLs first, and the URL opens in a WebPage
        /// pushed on the main thread.
        /// </summary>
        private View GetCustomLinks()
        {
            var customLinkLabelList = _viewModel.CustomLinkLabelList();
            if (customLinkLabelList != null && customLinkLabelList.Count > 0)
            {
                var customLinkIcon = Setting.Instance.GetCustomLinksIcon();

                var tbContent = new ContentView()
                {
                    Content = customLinkIcon,
                    Padding = new Thickness(10, 0, 10, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                tbContent.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(async () =>
                    {
                        var actionResponse = await DisplayActionSheet("", null, null, customLinkLabelList.ToArray());
                        if (actionResponse == null || actionResponse == AppResources.Cancel)
                            return;


                        var customLinkIndex = customLinkLabelList.IndexOf(actionResponse);
                        if (customLinkIndex != -1)
                        {
                            var customLinkActionInfo = _viewModel.CustomLinkExecuteAction(customLinkIndex);

                            var remoteUrlString = customLinkActionInfo.LinkAction;
                            if (SFDCUtil.IsSFDCLink(remoteUrlString))
                            {
                                remoteUrlString = App.currentSession.AuthenticatedUrlStringForSFDCLinkString(remoteUrlString);
                            }
                            var page = new WebPage(remoteUrlString);
                            await Hlp.MainThreadActionAsync(async () =>
                            {
                                await LUNavigation.PushAsync(page);
                            });
                        }
                    })
                });
                return tbContent;
            }
            return null;
        }

        private View GetDocumentButtons()
        {
            var documentButtonLabelList = _viewModel.DocumentButtonLabelList();
            if (documentButtonLabelList != null && documentButtonLabelList.Count > 0)
            {
                var documentIcon = Setting.Instance.GetDocumentIcon(_viewModel.SObjectType);

                var tbContent = new ContentView()
                {
                    Content = documentIcon,
                    Padding = new Thickness(10, 0, 10, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                tbContent.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(async () =>
                    {
                        await this.AcquireLockAsync(async () =>
                        {

                            var documentButtonLabelArray = documentButtonLabelList.ToArray();
                            // A single document label opens directly, at index 0, without showing
                            // a sheet. With several, the chosen label is mapped back to its index.
                            if (documentButtonLabelArray.Length == 1)
                            {
                                await OpenDocumentFromResponse(0, documentButtonLabelArray[0]);
                            }
                            else
                            {
                                var actionResponse = await DisplayActionSheet(AppResources.ObjectDetailPage_GetDocumentButtons_Open___, null, null, documentButtonLabelArray);
                                if (actionResponse == null || actionResponse == AppResources.Cancel)
                                    return;
                                var buttonIndex = documentButtonLabelList.IndexOf(actionResponse);
                                if (buttonIndex != -1)
                                {
                                    await OpenDocumentFromResponse(buttonIndex, actionResponse);
                                }
                            }
                        });
                    })
                });
                return tbContent;
            }
            return null;
        }

        /// <summary>
        /// Opens a document with a progress hud titled by the button label. Progress callbacks may
        /// arrive off the main thread and are posted to it. ref_id carries the record id as
        /// context. When the open finishes, the hud is hidden on the main thread, and an error is
        /// shown if it failed.
        /// </summary>
        private async Task OpenDocumentFromResponse(int responseIndex, string response)
        {
            var hud = await ViewUtil.ShowHudIfPossible(response ?? "");
            Action<double> progressAction = (pctdone) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    if (hud != null)
                    {
                        await hud.UpdateProgress(pctdone);
                    }
                });
            };

            var refIdAndContext = new Dictionary<string, string>
            {
                { "ref_id", _viewModel.SObjectId }
            };

            var documentButtonAction = _viewModel.DocumentButtonExecuteAction(responseIndex);
            var success = await DocumentUtil.OpenDocument(
                documentButtonAction, refIdAndContext, progressAction);

            await Hlp.MainThreadActionAsync(async () =>
            {
                await ViewUtil.HideHudIfPossible();

                if (!success)
                {
                    await DisplayAlert(AppResources.Error, AppResources.ErrorDocSyncFailure, AppResources.OK);
                }
            });
        }

        /// <summary>
        /// Focuses the edit control DrawLayout matched to the tapped field, or does nothing when
        /// none matched.
        /// </summary>
        void focusOnCurrentControl()
        {
            if (_currentControl != null)
            {
                _currentControl.Focus();
            }
        }

        /// <summary>
        /// Pops the page on the main thread only when the result reports that the record was
        /// deleted, and returns true in that case. A null result, or one with no deletion, returns
        /// false and leaves navigation unchanged.
        /// </summary>
        private async Task<bool> PopIfNecessary(PSLResult pslResult)
        {
            if (pslResult != null && pslResult.DidDeleteObject)
            {
                await Hlp.MainThreadActionAsync(async () =>
                {
                    await LUNavigation.PopAsync();
                });
                return pslResult.DidDeleteObject;
            }
            return false;
        }
    }
}
