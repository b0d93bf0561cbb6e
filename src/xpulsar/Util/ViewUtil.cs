/*
 * Static view helpers for the Xamarin.Forms pages: finding child views, colour shading, the busy
 * popup, rows of link labels, and building or pushing record detail, create and multi-create
 * pages. Page builders get a view model from ObjectSplitPageViewModel.Factory and check that its
 * detail view model is valid. For creates they run record type selection, then construct the page
 * on the main thread through a TaskCompletionSource and await it from the calling thread. Push
 * helpers wrap this in a Loading popup on the top page and hand the result to LUNavigation. The
 * static UseNewUI flag picks between the ObjectSplitPage path and the SObjectViewModel pages.
 */
using Acr.UserDialogs;
using Refractored.XamForms.PullToRefresh;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using Autofac;
using xpulsar.Models;
using Xamarin.Forms;
using xpulsar.UIHelpers;
using Salesforce;
using xpulsar.Util;
using Xamarin.Forms.Xaml;
using xpulsar.CustomRenderedControls;

using System.Diagnostics;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Essentials;
using Resources;
using System.Security.Policy;
using xpulsar.Views;
using xpulsar.ViewModels;

namespace xpulsar.Util
{
    public static class ViewUtil
    {
        /// <summary>
        /// Global switch read by HandleDetailPageForCreationAndPush;
        /// DetailPageForNewObjectAfterSave asserts that it is off.
        /// </summary>
        public static bool UseNewUI = true;
        /// <summary>
        /// Luminosity multipliers for the shade helpers at the end of the class: values below 1
        /// darken and above 1 lighten, e.g. 0.92 turns luminosity 0.5 into 0.46.
        /// </summary>
        private static double kShadeDarkerModifier = 0.92;
		private static double kDarkerColorModifier = 0.85;
		private static double kTwoShadesDarkerModifier = 0.75;
		private static double kLighterColorModifier = 1.08;
		private static double kShadeLighterModifier = 1.02;

		/// <summary>
		/// Positions the view proportionally at -1,-1 at its natural size inside an AbsoluteLayout,
		/// which puts it outside the layout's visible area.
		/// </summary>
		public static void SetupOffScreenViewLayout(View v)
        {
            AbsoluteLayout.SetLayoutFlags(v, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(v, new Rectangle(-1, -1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
        }

        /// <summary>
        /// An invisible box that fills the spare horizontal space in its row, pushing any later
        /// siblings to the far end.
        /// </summary>
        public static View CreateToolbarExpanderView()
        {
            var expanderView = new BoxView { Opacity = 0, HorizontalOptions = LayoutOptions.FillAndExpand };
            return expanderView;

        }

        /// <summary>
        /// Searches direct children only, not deeper descendants, and returns the first child whose
        /// StyleId matches. A null parent, a parent that is not a layout, or an empty id gives
        /// null.
        /// </summary>
        public static View FindChildViewWithStyleId(this View parentView, string childStyleId)
        {
            if (parentView != null && !string.IsNullOrEmpty(childStyleId) && parentView is ILayoutController)
            {
                ILayoutController layoutController = parentView as ILayoutController;
                if (layoutController.Children.Count > 0)
                {
                    foreach (View childView in layoutController.Children)
                    {
                        if (childView.StyleId == childStyleId)
                        {
                            return childView;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks a fixed nesting: StackLayout, then Grid, an inner StackLayout, an optional Frame
        /// and a StackLayout inside that frame, matching StyleId at each level. When
        /// returnParentViewForScroll is true, a nested match returns the top-level Grid that holds
        /// it rather than the view itself. Types are compared exactly, so subclasses of these
        /// layouts are not searched.
        /// </summary>
        public static View FindViewWithinParentView(View parentView, string childViewStyleId, bool returnParentViewForScroll = true)
        {
            // Assumes "Page > Scroll > Grid > ..."
            if (parentView != null && !string.IsNullOrEmpty(childViewStyleId) && parentView.GetType() == typeof(StackLayout))
            {
                var parentStackLayout = (StackLayout)parentView;
                foreach (var firstLevelChildView in parentStackLayout.Children)
                {
                    if (firstLevelChildView.StyleId == childViewStyleId)
                    {
                        return firstLevelChildView;
                    }
                    else if (firstLevelChildView.GetType() == typeof(Grid))
                    {
                        // We look into grid's children.
                        var gridView = (Grid)firstLevelChildView;
                        foreach (var gridChildView in gridView.Children)
                        {
                            if (gridChildView.GetType() == typeof(StackLayout))
                            {
                                var childStackLayout = (StackLayout)gridChildView;
                                foreach (var stackLayoutChildView in childStackLayout.Children)
                                {
                                    if (stackLayoutChildView.StyleId == childViewStyleId)
                                    {
                                        return returnParentViewForScroll ? firstLevelChildView : stackLayoutChildView;
                                    }
                                    else if (stackLayoutChildView.GetType() == typeof(Frame))
                                    {
                                        var frameView = (Frame)stackLayoutChildView;
                                        if (frameView.Content.StyleId == childViewStyleId)
                                        {
                                            return returnParentViewForScroll ? firstLevelChildView : frameView.Content;
                                        }
                                        else if (frameView.Content.GetType() == typeof(StackLayout))
                                        {
                                            var frameSLView = (StackLayout)frameView.Content;
                                            foreach (var innerStackLayoutView in frameSLView.Children)
                                            {
                                                if (innerStackLayoutView.StyleId == childViewStyleId)
                                                {
                                                    return returnParentViewForScroll ? firstLevelChildView : innerStackLayoutView;
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when the object's runtime type has a public property of that name, inherited ones
        /// included; objectToCheck must not be null.
        /// </summary>
        public static bool HasProperty(this object objectToCheck, string propertyName)
        {
            var type = objectToCheck.GetType();
            return type.GetRuntimeProperty(propertyName) != null;
        }

        /// <summary>
        /// Only the part count is checked before parsing, so a non-numeric part throws from
        /// double.Parse.
        /// </summary>
        public static Color ColorWithColorCSVString(string colorString)
        {
            colorString = colorString.Trim();
            char[] arrayOfCSV = new char[] { ',', ';', '\r', '\n' };
            // Commas, semicolons and line breaks all act as separators. Anything other than
            // exactly three parts gives Color.Default. Each part is parsed with the invariant
            // culture, and Color treats each channel as running from 0 to 1, as in "0.2, 0.4,
            // 0.6".
            string[] queryPairs = colorString.Split(arrayOfCSV, StringSplitOptions.RemoveEmptyEntries);
            if (queryPairs.Length != 3)
            {
                return Color.Default;
            }
            var r = double.Parse(queryPairs[0], System.Globalization.CultureInfo.InvariantCulture);
            var g = double.Parse(queryPairs[1], System.Globalization.CultureInfo.InvariantCulture);
            var b = double.Parse(queryPairs[2], System.Globalization.CultureInfo.InvariantCulture);
            return new Color(r, g, b);
        }

        /// <summary>
        /// Shows the busy popup on whichever page is on top, from any thread, and returns the popup
        /// the caller should hide, or null when this call did not show it.
        /// </summary>
        public static async Task<LUActivityPopup> ShowHudIfPossible(string activityMessage, string subtitleMessage = null)
        {
            var luActivityPopup = await Hlp.MainThreadActionAsync(async () =>
            {
                var page = App.CurrentApp.GetTopPage();
                log.Debug("Showing HUD");
                LUActivityPopup activityPopup = null;
                await ShowHudIfPossible(page, activityMessage, out activityPopup, subtitleMessage);
                return activityPopup;
            });
            return luActivityPopup;
        }

        /// <summary>
        /// Same as above, but for a given page instead of the top page.
        /// </summary>
        public static async Task<LUActivityPopup> ShowHudIfPossible(Page contentPage, string activityMessage, string subtitleMessage = null)
        {
            var luActivityPopup = await Hlp.MainThreadActionAsync(async () =>
            {
                LUActivityPopup activityPopup = null;
                await ShowHudIfPossible(contentPage, activityMessage, out activityPopup, subtitleMessage);
                return activityPopup;
            });
            return luActivityPopup;
        }

        /// <summary>
        /// Replaces a MasterDetailPage with its Detail page through the ref parameter, so the
        /// caller goes on with the page that shows the content.
        /// </summary>
        public static bool IsLUContentPage(ref Xamarin.Forms.Page page)
        {
            if (page is MasterDetailPage)
            {
                var masterDetailPage = (page as MasterDetailPage);
                page = masterDetailPage.Detail;
            }
            return page is LUContentPage;
        }

        /// <summary>
        /// Creates the page's popup on first use and reuses it afterwards, updating only the
        /// messages that are non-null. For an LUContentPage, hudToDismiss is set only when this
        /// call moved the popup from hidden to shown, so a caller that gets null must not hide a
        /// popup someone else showed. An SObjectPage always hands back its popup. Any other page
        /// gets a completed task and a null popup.
        /// </summary>
        public static Task ShowHudIfPossible(Page page, string activityMessage, out LUActivityPopup hudToDismiss, string subtitleMessage = null)
        {
            hudToDismiss = null;
            if (IsLUContentPage(ref page))
            {
                var lucontentPage = (LUContentPage)page;
                if (lucontentPage.ActivityPopup == null)
                {
                    lucontentPage.ActivityPopup = new LUActivityPopup(lucontentPage,
                        lucontentPage.PopupList.ContentLayout);
                }
                if (activityMessage != null)
                {
                    lucontentPage.ActivityPopup.TitleMessage = activityMessage;
                }
                if (subtitleMessage != null)
                {
                    lucontentPage.ActivityPopup.SubtitleMessage = subtitleMessage;
                }
                if (lucontentPage.ActivityPopup.Hidden)
                {
                    hudToDismiss = lucontentPage.ActivityPopup;
                    return lucontentPage.ActivityPopup.Show();
                }
            }
            else if (page is SObjectPage)
            {
                var sObjectPage = (page as SObjectPage);
                sObjectPage.UpdateActivityPopUp(activityMessage, subtitleMessage);
                hudToDismiss = sObjectPage.GetActivityPopup();
                return sObjectPage.ShowActivityPopUp();
            }
            return Task.FromResult((Object)null);
        }

        /// <summary>
        /// Hides the top page's popup on the main thread.
        /// </summary>
        public static async Task HideHudIfPossible()
        {
            await Hlp.MainThreadActionAsync(async () =>
            {
                log.Debug("Hiding HUD");
                await HideHudIfExists();
            });
        }

        /// <summary>
        /// Hides the popup owned by the current top page, whoever showed it; pages without a popup
        /// get a completed task.
        /// </summary>
        public static Task HideHudIfExists()
        {
            var page = App.CurrentApp.GetTopPage();
            if (page is MasterDetailPage)
            {
                var masterDetailPage = (page as MasterDetailPage);
                page = masterDetailPage.Detail;
            }

            if (page is LUContentPage)
            {
                var lucontentPage = (LUContentPage)page;
                var luActivityPopup = lucontentPage.ActivityPopup;
                if (luActivityPopup != null)
                {
                    return luActivityPopup.Hide();
                }
            }
            else if (page is SObjectPage)
            {
                var sObjectPage = (page as SObjectPage);
                return sObjectPage.HideActivityPopUp();
            }
            return Task.FromResult((Object)null);
        }

        /// <summary>
        /// A line one unit high; startOrEnd decides whether it sits at the top or the bottom of its
        /// parent.
        /// </summary>
        public static BoxView BorderLine(Color color, LayoutOptions startOrEnd)
        {
            var Line = new BoxView { BackgroundColor = color, HeightRequest = 1 };

            Line.VerticalOptions = startOrEnd;

            return Line;
        }

        /* 
         * evenlyspaced
         * 
         * returns a row layout holding a grid of labels.
         */
        public static Layout EvenlySpacedLabelGridRow(LUDisposable thisDisposable, LUViewCell parentCell, List<LabelData> textvalues, double width, bool hasBorders, bool isHeader = false)
        {
            ErrorUtil.LUAssert(width > 0);

            var grid = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.FillAndExpand };
            if (hasBorders)
            {
                var topBorder = BorderLine(JustAShadeDarker(Setting.Instance.MainBackgroundColor), LayoutOptions.StartAndExpand);
                grid.Children.Add(topBorder);
            }


            double columnSpacing = 16;
            var tabularViewGrid = new Grid
            {
                RowDefinitions = {
                    new RowDefinition { Height = isHeader ? 30 : new GridLength(30, GridUnitType.Absolute) },
                },
                ColumnSpacing = columnSpacing,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(8, 4)
            };


            var maxTextValues = 10; // Caps the number of columns in the table view
            var counter = 1;
            var columnCount = Math.Min(maxTextValues, textvalues.Count);
            var columnWidth = (width - columnCount * columnSpacing) / columnCount;
            foreach (var textValue in textvalues)
            {
                if (counter++ < maxTextValues)
                {
                    ColumnDefinition column = new ColumnDefinition { Width = new GridLength(columnWidth) };
                    tabularViewGrid.ColumnDefinitions.Add(column);
                }
            }

            var index = 0;
            foreach (var textValue in textvalues)
            {
                if (index < maxTextValues - 1)
                {
                    var labelView = new LULabel(textValue)
                    {
                        TextColor = textValue.IsLinkEnabled ? Setting.Instance.PulsarBlueColor : PulsarStyle.MainTextColor,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        FontFamily = PulsarStyle.MainTextFontFamily,
                        FontSize = Setting.Instance.horizontalCellFontSize,
                        // bold, truncated text for column header
                        FontAttributes = isHeader ? FontAttributes.Bold : FontAttributes.None,
                        LineBreakMode = isHeader ? LineBreakMode.TailTruncation : LineBreakMode.CharacterWrap
                    };
                    // Link labels are drawn in the link colour and get a tap recognizer that runs
                    // their TapAction.
                    if (textValue.IsLinkEnabled)
                    {
                        addLinkTapToLabel(thisDisposable, labelView, textValue, parentCell);
                    }
                    // Every label goes in row 0, and index advances only when a label is added, so
                    // it always names the next free column.
                    tabularViewGrid.Children.Add(labelView, index++, 0);
                }
            }
            grid.Children.Add(tabularViewGrid);

            if (hasBorders)
            {
                grid.Children.Add(
                    BorderLine(JustAShadeDarker(Setting.Instance.MainBackgroundColor), LayoutOptions.EndAndExpand));
            }
            return grid;
        }

        /// <summary>
        /// Wires a tap on the label to the LabelData's action, setting the parent cell's
        /// ShouldBlockTapAction first when there is a cell. The handler is detached when the
        /// owner's disposable is disposed, so it does not outlive the owner.
        /// </summary>
        public static void addLinkTapToLabel(LUDisposable thisDisposable,  LULabel label, LabelData labelData, LUViewCell parentCell)
        {
            var labelTap = new TapGestureRecognizer();
            EventHandler labelTap_Tapped = (sender, eventArgs) =>
            {
                if (parentCell != null)
                {
                    parentCell.ShouldBlockTapAction = true;
                }

                if (labelData.TapAction != null)
                {
                    labelData.TapAction();
                }
            };
            labelTap.Tapped += labelTap_Tapped;
            thisDisposable.AddDisposable(() =>
            {
                labelTap.Tapped -= labelTap_Tapped;
            });
            label.GestureRecognizers.Add(labelTap);
        }

        /// <summary>
        /// Settles the record type for a new record. When the view model needs one, a RecordTypeId
        /// in defaultValues that matches an available record type is applied directly. If there is
        /// none, or applying it fails, the busy popup is hidden and the user picks from an action
        /// sheet. Objects that need no record type return true.
        /// </summary>
        private static async Task<Boolean> HandleRecordTypeSelection(IObjectDetailPageViewModel odpvm, IDictionary<string, string> defaultValues,
            LUActivityPopup activityPopup = null)
        {
            bool didSelect = true;

            ErrorUtil.LUAssert(odpvm?.IsValidObject ?? false);
			if (odpvm.RecordTypeSelectorRequired())
            {
                RecordType? defaultRecordType = null;
                string defaultRTId = null;
                defaultValues?.TryGetValue("RecordTypeId", out defaultRTId);
                if (!string.IsNullOrEmpty(defaultRTId))
                {
                    var recordTypes = odpvm.GetAvailableRecordTypes();
                    foreach (var rt in recordTypes)
                    {
                        if (rt.RecordTypeId == defaultRTId)
                        {
                            defaultRecordType = rt;
                            break;
                        }
                    }
                }

                var returnRTShouldBeSelector = true;
                if (defaultRecordType != null)
                {
                    // A false result from applying the default sends the user to the action sheet
                    // instead.
                    var hadResult = await odpvm.RecordTypeNameSelected(defaultRecordType.Value.RecordTypeName);
                    returnRTShouldBeSelector = !hadResult;
                }

                if (returnRTShouldBeSelector)
                {
                    if(activityPopup != null)
                    await activityPopup.Hide();
                    didSelect = await ShowRecordTypeActionSheet(odpvm);
                                    
                }
            }
            return didSelect;
        }



        /// <summary>
        /// Opens a create flow for objectType. With UseNewUI off it builds an ObjectSplitPage,
        /// saved first when afterSave is set, and pushes it. Otherwise afterSave runs record type
        /// selection, saves with the defaults and pushes the display page, alerting if any step
        /// fails. Without afterSave it pushes a display page when the factory already produced one
        /// in display mode, and the create page otherwise.
        /// </summary>
        public static async Task HandleDetailPageForCreationAndPush(string objectType, IDictionary<string, string> defaultValues = null, bool afterSave = false)
        {
            if (!UseNewUI)
            {
                Page pageToPush = null;
                if (afterSave)
                {
                    var page = await DetailPageForNewObjectAfterSave(objectType, defaultValues, true);
                    pageToPush = page;
                }
                else
                {
                    var page = await DetailPageForNewObject(objectType, defaultValues, null, true);
                    pageToPush = page;
                }
                if (pageToPush != null)
                {
                    await Navigation.LUNavigation.PushAsync(pageToPush);
                }
                return;
            }

            // HandleNewUIPageCreation
            ObjectSplitPageViewModel ospvm = await ObjectSplitPageViewModel.Factory(objectType, null, SFLayoutMode.LayoutModeCreate, defaultValues, null, true);
            IObjectDetailPageViewModel odpvm = ospvm.DetailPVM;

            // An unknown or invalid object type stops here with an alert and a log entry; nothing
            // is pushed.
            if(odpvm == null || !odpvm.IsValidObject)
            {
                await ErrorUtil.ShowAlert("PSL " + Resources.AppResources.Error, string.Format(Resources.AppResources.ViewUtil_HandleDetailPageForCreationAndPush_Object___0___is_not_valid, objectType));
                log.Error("HandleNewUIPageCreation: not a valid object '" + objectType + "'");
                return;
            }
            if (afterSave)
            {                
                var didSelectRT = await HandleRecordTypeSelection(odpvm, defaultValues);
                if (didSelectRT && await odpvm.SaveButtonPressedAsync(false))
                {
                    if (odpvm.ToggleToDisplayMode())
                    {
                        await PushDetailPageForObject(ospvm);
                        return;
                    } else
                    {
                        log.Error("HandleNewUIPageCreation: failed to toggle display mode");
                    }
                }
                else
                {
                    log.Error("HandleNewUIPageCreation: save failed");
                }

                // Reached only when record type selection, save or the switch to display mode
                // failed, since success returns above.
                await ErrorUtil.ShowAlert("PSL " + Resources.AppResources.Error, Resources.AppResources.ViewUtil_HandleDetailPageForCreationAndPush_Could_not_save_object);
            }
            else
            {
                if(odpvm.LayoutMode == SFLayoutMode.LayoutModeDisplay)
                {
                    await PushDetailPageForObject(ospvm);
                }
                else
                {
                    await PushDetailPageForNewObject(ospvm);
                }
            }
            
        }

        /// <summary>
        /// ObjectSplitPage path: on a worker thread it builds a create view model, saves it without
        /// user input, switches to display mode and builds the ObjectSplitPage on the main thread.
        /// Null means the type is unknown, the view model is invalid, or the save or the mode
        /// switch failed.
        /// </summary>
        public static Task<ObjectSplitPage> DetailPageForNewObjectAfterSave(string objectType, IDictionary<string, string> defaultValues = null, bool shouldSkipSetting = false)
        {
            ErrorUtil.LUAssert(!UseNewUI);
            return Task.Run(async () =>
            {
                if (!SFSubUtilLocator.SubUtil.HaveSObject(objectType))
                {
                    return null;
                }
                var ospvm = await ObjectSplitPageViewModel.Factory(objectType,
                    null, SFLayoutMode.LayoutModeCreate, defaultValues, null, shouldSkipSetting);

                if(!ospvm.DetailPVM.IsValidObject)
                {
                    return null;
                }

                if (await ospvm.DetailPVM.SaveButtonPressedAsync(false) == true)
                {
                    if (ospvm.DetailPVM.ToggleToDisplayMode())
                    {
                        // The page is constructed on the main thread while this worker waits on
                        // the completion source.
                        var tcs = new TaskCompletionSource<ObjectSplitPage>();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjectSplitPage objSplitPage = new ObjectSplitPage(ospvm);                                
                            tcs.SetResult(objSplitPage);
                        });
                        var returnPage = await tcs.Task;
                        return returnPage;
                    }
                    else
                    {
                        log.Error("DetailPageForNewObjectAfterSave: failed to toggle display mode");
                    }
                }
                else
                {
                    log.Error("DetailPageForNewObjectAfterSave: save failed");
                }

                return null;
            });
        }

        /// <summary>
        /// Builds the page for an existing record id. Attachments, service reports and content
        /// documents are downloaded when needed and shown in a file viewer. When no viewer comes
        /// back, an alert shows the result message, or a generic no-viewer message naming the id,
        /// and the method returns null. Other types go through the split page view model in the
        /// requested mode. An id with no object info returns null.
        /// </summary>
        public static async Task<Page> DetailPageForObject(string objId,
            IDictionary<string, string> defaultValues = null,
            SFLayoutMode mode = SFLayoutMode.LayoutModeDisplay,
            SFLayout layout = null)
        {
            if (!SFObjectInfo.GetSFObjectInfoForId(objId, out SFObjectInfo objInfo))
            {
                log.Error("Could not get object info for id " + objId);
                return null;
            }
            if (objInfo.ObjectType == "Attachment")
            {
                var result = await AttachmentUtil.DownloadAttachmentIfNecessary(objId);
                Page viewer = null;
                if (result.WasSuccessful)
                {
                    viewer = await DocumentUtil.fileViewer(result.FilePath, null);

                    // A successful download may still carry a message; it is shown before the
                    // viewer is returned.
                    if (!string.IsNullOrEmpty(result.Message))
                    {
                        await ErrorUtil.ShowAlert("", result.Message);
                    }
                }

                if (viewer == null)
                {
                    var errMsg = result.Message;
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        errMsg = string.Format(Resources.AppResources.AttachmentNoViewer, objId);
                    }
                    await ErrorUtil.ShowAlert(Resources.AppResources.Error, errMsg);
                }
                return viewer;
            }
            else if (objInfo.ObjectType == "ServiceReport")
            {
                var result = await ContentUtil.GetServiceReport(objId);
                Page viewer = null;
                if (result.WasSuccessful)
                {
                    viewer = await DocumentUtil.fileViewer(result.FilePath, null, null, result.Title);

                    if (!string.IsNullOrEmpty(result.Message))
                    {
                        await ErrorUtil.ShowAlert("", result.Message);
                    }
                }

                if (viewer == null)
                {
                    var errMsg = result.Message;
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        errMsg = string.Format(Resources.AppResources.AttachmentNoViewer, objId);
                    }
                    await ErrorUtil.ShowAlert(Resources.AppResources.Error, errMsg);
                }
                return viewer;
            }
            else if (objInfo.ObjectType == "ContentDocumentLink"
                || objInfo.ObjectType == "ContentVersion")
            {
                // Both types open through their ContentDocumentId field; a record without one
                // returns null with no alert.
                var contentDocumentId = SFObjectDataUtil.GetStringFromObject(objId, "ContentDocumentId");
                if(string.IsNullOrEmpty(contentDocumentId))
                {
                    return null;
                }
                var result = await ContentUtil.DownloadContentIfNecessary(contentDocumentId);
                Page viewer = null;
                if (result.WasSuccessful)
                {
                    viewer = await DocumentUtil.fileViewer(result.FilePath, null, null, result.Title);

                    if (!string.IsNullOrEmpty(result.Message))
                    {
                        await ErrorUtil.ShowAlert("", result.Message);
                    }
                }

                if (viewer == null)
                {
                    var errMsg = result.Message;
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        errMsg = string.Format(Resources.AppResources.AttachmentNoViewer, objId);
                    }
                    await ErrorUtil.ShowAlert(Resources.AppResources.Error, errMsg);
                }
                return viewer;
            }

            // All other objects go through the split page view model
            var ospvm = await ObjectSplitPageViewModel.Factory(objInfo.ObjectType,
                objId, mode, defaultValues, null, false, layout);

            var newPage = await DetailPageForObject(ospvm);
            return newPage; 
        }

        /// <summary>
        /// Turns a ready view model into an SObjectEditPage in edit mode and an SObjectPage
        /// otherwise. Construction runs on the main thread; an exception there is logged and gives
        /// null rather than faulting the awaiting caller. An invalid view model alerts with the
        /// object type and returns null.
        /// </summary>
        public static async Task<Page> DetailPageForObject(ObjectSplitPageViewModel ospvm)
        {
            var odpvm = ospvm.DetailPVM;

            if (odpvm == null || !odpvm.IsValidObject)
            {
                await ErrorUtil.ShowAlert(Resources.AppResources.Error, string.Format(Resources.AppResources.ErrorInvalidObject, odpvm?.ObjectInfo?.ObjectType));
                return null;
            }

            var tcs = new TaskCompletionSource<Page>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var svm = await SObjectViewModel.CreateNew(ospvm);
                    if (odpvm.LayoutMode == SFLayoutMode.LayoutModeEdit)
                    {
                        var editPage = await SObjectEditPage.CreateNew(svm);
                        tcs.SetResult(editPage);
                    }
                    else
                    {
                        var objdetPage = new SObjectPage(svm);
                        tcs.SetResult(objdetPage);
                    }
                }
                catch (Exception ex)
                {
                    log.Error($"DetailPageForObject: {ex}");
                    tcs.SetResult(null);
                }
            });
            var page = await tcs.Task;
            return page;
        }

        /// <summary>
        /// Shows a Loading popup when the top page is an LUContentPage, builds a create page or an
        /// existing-record page depending on mode, and pushes it. An SObjectBasePage keeps
        /// completionHandler to run after it is dismissed; any other page gets it called with true
        /// before the push, and a null page calls it with false.
        /// </summary>
        public static async Task PushDetailPageForObject(string objId = null,
            string objectType = null,
            IDictionary<string, string> defaultValues = null,
            bool shouldSkipSetting = false,
            SFLayoutMode mode = SFLayoutMode.LayoutModeDisplay,
            SFLayout layout = null,
            Action<bool, string> completionHandler = null)
        { 

            LUActivityPopup activityPopup = null;            
            LUContentPage contentPage = App.CurrentApp.GetTopPage() as LUContentPage;

            if (contentPage != null)
            {
                activityPopup = new LUActivityPopup(contentPage,
                    contentPage.PopupList.ContentLayout);
                await activityPopup.Show(Resources.AppResources.ExtendedWebView_ExtendedWebView_Loading___);
            }            

            Page pgToPush = null;      

            if(mode == SFLayoutMode.LayoutModeCreate)
            {
                // create
                var newPage = await DetailPageForNewObject(objectType, defaultValues, null, shouldSkipSetting, layout);
                pgToPush = newPage;
            }
            else
            {
                var newPage = await DetailPageForObject(objId, defaultValues, mode, layout);
                pgToPush = newPage;
            }

            if (pgToPush != null)
            {
                if (pgToPush is SObjectBasePage sobjBasePage)
                {
                    sobjBasePage.AfterDismissAction = completionHandler;
                }
                else if (completionHandler != null)
                {
                    // Because SObjectBasePage has special handling for calling the completionHandler
                    // we only call it now for non-SObjectBasePage views.
                    log.Debug("ViewUtil: Calling completion handler early for non-SObjectBasePage view action.");
                    completionHandler(true, null);
                }
                await Navigation.LUNavigation.PushAsync(pgToPush);
            }
            else
            {
                if (completionHandler != null)
                {
                    completionHandler(false, null);
                }
            }
            if (activityPopup != null)
            {
              // Hidden after the push has been awaited, so the popup stays up while the new page
              // is being shown.
              await activityPopup.Hide();
            }
            
        }

        /// <summary>
        /// Same popup and push sequence for a view model that is already built, without a
        /// completion handler.
        /// </summary>
        public static async Task PushDetailPageForObject(ObjectSplitPageViewModel ospvm)
        {

            LUActivityPopup activityPopup = null;
            LUContentPage contentPage = App.CurrentApp.GetTopPage() as LUContentPage;

            if (contentPage != null)
            {
                activityPopup = new LUActivityPopup(contentPage,
                    contentPage.PopupList.ContentLayout);
                await activityPopup.Show(Resources.AppResources.ExtendedWebView_ExtendedWebView_Loading___);
            }

            Page pgToPush = null;

            var newPage = await DetailPageForObject(ospvm);
            pgToPush = newPage;
            
            if (pgToPush != null)
            {                
                await Navigation.LUNavigation.PushAsync(pgToPush);
            }
            if (activityPopup != null)
            {
                await activityPopup.Hide();
            }

        }

        /// <summary>
        /// Shows a Loading popup and builds a create-mode view model. The popup is passed down so
        /// record type selection can hide it before its action sheet appears and the inner overload
        /// can hide it once the page is built.
        /// </summary>
        public static async Task<Page> DetailPageForNewObject(string objectType, IDictionary<string, string> defaultValues = null, 
            IObjectDetailPageViewModel parentPVM = null,
            bool shouldSkipSetting = false,
            SFLayout layout = null)
        {

            var contentPage = App.CurrentApp.GetTopPage() as LUContentPage;

            LUActivityPopup activityPopup = null;
            if (contentPage != null)
            {
                activityPopup = new LUActivityPopup(contentPage,
                    contentPage.PopupList.ContentLayout);
                await activityPopup.Show(Resources.AppResources.ExtendedWebView_ExtendedWebView_Loading___);
            }

            var ospvm = await ObjectSplitPageViewModel.Factory(objectType, null, SFLayoutMode.LayoutModeCreate, defaultValues, parentPVM, shouldSkipSetting, layout);

            return await DetailPageForNewObject(ospvm, activityPopup, defaultValues);
        }

        /// <summary>
        /// Needs a create-mode view model. After record type selection the edit page is built on
        /// the main thread. Exceptions during construction are forwarded through the completion
        /// source and caught here, so a failure is logged and gives null. A cancelled record type
        /// pick also gives null.
        /// </summary>
        public static async Task<Page> DetailPageForNewObject(ObjectSplitPageViewModel ospvm, LUActivityPopup activityPopup = null, IDictionary<string, string> defaultValues = null)
        {
            var odpvm = ospvm.DetailPVM;
            if (odpvm == null || !odpvm.IsValidObject)
            {  
                log.Warn("DetailPageForNewObject: not a valid DetailPVM...");
                return null;
            }

            ErrorUtil.LUAssert(odpvm.LayoutMode == SFLayoutMode.LayoutModeCreate);

            Page pg = null;

            try
            {
                var didSelectRT = await HandleRecordTypeSelection(odpvm, defaultValues, activityPopup);
                if (didSelectRT)
                {
                    // Always load the full create page
                    var tcs = new TaskCompletionSource<SObjectEditPage>();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            var svm = await SObjectViewModel.CreateNew(ospvm);
                            SObjectEditPage editPage = await SObjectEditPage.CreateNew(svm);
                            tcs.SetResult(editPage);
                        }
                        catch (Exception ex)
                        {
                            tcs.SetException(ex);
                        }
                    });
                    pg = await tcs.Task;
                    
                } else
                {
                    log.Warn("User cancelled record type selection");
                }
            } catch (Exception ex)
            {
                log.Error($"DetailPageForNewObject: {ex}");
            }
            

            if (activityPopup != null)
            {
                await activityPopup.Hide();
            }
            return pg;
        }

        /// <summary>
        /// Pushes only when a page came back; a null page pushes nothing.
        /// </summary>
        public static async Task PushDetailPageForNewObject(ObjectSplitPageViewModel ospvm)
        {

            var pgToPush = await DetailPageForNewObject(ospvm);
            if (pgToPush != null)
            {                
                await Navigation.LUNavigation.PushAsync(pgToPush);
            }
        }

        /// <summary>
        /// Shows the available record type names in an action sheet on the main thread and applies
        /// the choice. With no names, null is passed to RecordTypeNameSelected. A non-empty answer
        /// other than Cancel that could not be applied shows an error that offers to email the
        /// logs; a cancel returns false silently.
        /// </summary>
        public static async Task<bool> ShowRecordTypeActionSheet(IObjectDetailPageViewModel odpvm)
        {
            ErrorUtil.LUAssert(odpvm?.IsValidObject ?? false);
            ErrorUtil.LUAssert(odpvm?.RecordTypeSelectorRequired() ?? false);

            var presentingPage = App.CurrentApp.GetTopPage();
            ErrorUtil.LUAssert(presentingPage != null);

            var rtNameList = odpvm.GetAvailableRecordTypeNames();

            string recordTypeResponse = null;

            if (rtNameList.Count > 0)
            {
                recordTypeResponse = await Hlp.MainThreadActionAsync(async () =>
                {
                    var resp = await presentingPage.DisplayActionSheet(
                        Resources.AppResources.SelectRecordType, Resources.AppResources.Cancel, null, rtNameList.ToArray());
                    return resp;
                });


            }
            var recordtypeSelected = await odpvm.RecordTypeNameSelected(recordTypeResponse);
            if (recordtypeSelected)
            {
                return true;
            }
            if (!string.IsNullOrEmpty(recordTypeResponse) && recordTypeResponse != Resources.AppResources.Cancel)
            {
                await ErrorUtil.ShowAlertWithEmailLogs(Resources.AppResources.Error,
                    string.Format(Resources.AppResources.ErrorRecordTypeResponse, recordTypeResponse));
            }
            return false;
        }

        /// <summary>
        /// Creates and saves a record on a worker thread without showing a page, though the record
        /// type action sheet can still appear. Returns true only when record type selection and the
        /// save both succeed.
        /// </summary>
        public static Task<Boolean> CreateAndSaveNewObject(string sobjectType, IDictionary<string, string> defaultValues = null)
        {
            return Task.Run(async () =>
            {
                var ospvm = await ObjectSplitPageViewModel.Factory(sobjectType, null, 
                    SFLayoutMode.LayoutModeCreate, defaultValues, null, false);
                var odpvm = ospvm.DetailPVM;
                var didSelectRT = await HandleRecordTypeSelection(odpvm, defaultValues);
                var didSave = didSelectRT && await odpvm.SaveButtonPressedAsync(false);
                if(!didSave)
                {
                    log.Error("CreateAndSaveNewObject: save failed");
                }
                return didSave;
            });
        }

        /// <summary>
        /// Builds a multi-create page for children of objModel. Defaults from the related list for
        /// the child type are merged into defaultValues, with related-list values winning on shared
        /// keys; a dictionary the caller passed is itself updated. When
        /// MultiCreateShouldShowMultiSelect agrees, a multi-select list page is built from its key
        /// values; otherwise a multi-edit page with the single default set. Pages are constructed
        /// on the main thread.
        /// </summary>
        public static Task<LUContentPage> MultiCreatePage(IObjectDataModel objModel, string childSObjectType, IDictionary<string, string> defaultValues,
            Action cancelAction)
        {
            return Task.Run(() =>
            {
                var odvm = objModel as ObjectDetailPageViewModel;
                var childRelatedList = odvm?.RelatedLists?.First(kvp => kvp.Value.SObjectType == childSObjectType).Value;
                var rlDefaultValues = childRelatedList?.CreateAndInitDefaultValues(childSObjectType);
                if (rlDefaultValues != null)
                {
                    if (defaultValues == null)
                    {
                        defaultValues = new Dictionary<string, string>();
                    }
                    foreach (var kvp in rlDefaultValues)
                    {
                        defaultValues[kvp.Key] = kvp.Value;
                    }
                }
                var tcs = new TaskCompletionSource<LUContentPage>();
                if (MultiEditPageViewModel.MultiCreateShouldShowMultiSelect(odvm, childSObjectType, defaultValues,
                    out Dictionary<string, object> odSvcKeyValues))
                {
                    odSvcKeyValues[Setting.MSP_MultiCreateObjectTypeKey] = childSObjectType;
                    var msvm = new MultiSelectObjectListPageViewModel(odSvcKeyValues, cancelAction);
                    msvm.ParentPVM = odvm;
                    
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var multiSelectPage = new MultiSelectObjectListPage(msvm, false);
                        tcs.SetResult(multiSelectPage);
                    });
                }
                else
                {
                    var defaultValList = new List<IDictionary<string, string>>() { defaultValues };
                    var mcvm = new MultiEditPageViewModel(childSObjectType, cancelAction, MultiCreateMode_t.CreateNoMultiSelect, defaultValList, odvm);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var multiCreatePage = new MultiEditPage(mcvm);
                        tcs.SetResult(multiCreatePage);
                    });

                    return tcs.Task;
                }
                return tcs.Task;
            });
        }
        
        /// <summary>
        /// Changes the global UI switch for every later call.
        /// </summary>
        public static void SetUseNewUI(bool shouldUseNewUI)
        {
            UseNewUI = shouldUseNewUI;
        }

        /// <summary>
        /// Resolves what tapping a field value does. Reference values open that record's page. When
        /// offlineUrlFieldDict names an id parameter for the field, an id taken from the value that
        /// belongs to an Attachment or ContentVersion is downloaded and shown in a viewer, with no
        /// connectivity check. Everything else needs connectivity and ends in an external URL
        /// launch or a phone call. Only the reference, file and call-task cases return a page.
        /// </summary>
        public static async Task<Page> PageForLabelTap(string fieldName, string fieldType, string fieldValue="", Dictionary<string, string> offlineUrlFieldDict = null, string objectId = null)
        {
            // If this is a Reference field call DetailPageForObject and return
            if (fieldType.Equals("reference"))
            {
                Page refPage = await DetailPageForObject(fieldValue);
                return refPage;
            }

            // Check cache for linked Salesforce objects
            if (offlineUrlFieldDict != null &&
                offlineUrlFieldDict.TryGetValue(fieldName, out string linkObjectIdField))
            {
                string extractedId = StringUtil.ExtractUrlParameter(fieldValue, linkObjectIdField);
                if (!string.IsNullOrEmpty(extractedId))
                {
                    // The extracted id is normalised to 18 characters before its object type is
                    // looked up.
                    extractedId = SFDCUtil.convert15CharTo18CharId(extractedId);
                    var type = SFObjectInfo.SObjectTypeForId(extractedId);
                    if(!string.IsNullOrEmpty(type))
                    {
                        if(type.Equals("Attachment"))
                        {
                            var result = await Task.Run(async () =>
                            {
                                var attResult = await AttachmentUtil.DownloadAttachmentIfNecessary(extractedId);
                                if (attResult.WasSuccessful)
                                {
                                    Page viewer = await DocumentUtil.fileViewer(attResult.FilePath, extractedId);
                                    return viewer;
                                }
                                else
                                {
                                    await ErrorUtil.ShowAlert(Resources.AppResources.Error, attResult.Message);
                                }
                                return null;
                            });
                            return result;
                        }
                        else if(type.Equals("ContentVersion"))
                        {
                            var result = await Task.Run(async () =>
                            {
                                var contentResult = await ContentUtil.DownloadContentIfNecessary(extractedId);
                                if (contentResult.WasSuccessful)
                                {
                                    Page viewer = await DocumentUtil.fileViewer(contentResult.FilePath, extractedId);
                                    return viewer;
                                }
                                else
                                {
                                    await ErrorUtil.ShowAlert(Resources.AppResources.Error, contentResult.Message);
                                }
                                return null;
                            });
                            return result;
                        }
                    }
                }
            }        

            // Perform online link action
            if (NetworkUtil.HasConnectivity())
            {
                var urlString = "";
                var linkString = fieldValue;
                // Email values become a mailto URL, and Salesforce links become an authenticated
                // URL from the current session.
                if (fieldType.Equals("email"))
                {
                    urlString = "mailto:" + linkString;
                }
                else if (SFDCUtil.IsSFDCLink(linkString))
                {
                    urlString = await Task.Run(() => App.currentSession.AuthenticatedUrlStringForSFDCLinkString(linkString));
                }
                else if (fieldType.Equals("phone") && DeviceDialer.CanDialPhone)
                {                    
                    var dialer = DependencyService.Get<IDialer>();

                    try
                    {
                        // Awaits the call; the result carries the start and end times and the
                        // dialled number.
                        var result = await dialer.DialPhone(linkString);

                        ErrorUtil.LUAssert(result.CallStartTime.HasValue);
                        ErrorUtil.LUAssert(result.CallEndTime.HasValue);

                        var shouldTrackCalls = false;
                        // Call logging stays off unless the pulsar.enableCallLogging setting turns
                        // it on; then the user is asked whether to create a Task.
                        Setting.Instance.GetBoolSetting("pulsar.enableCallLogging", ref shouldTrackCalls);

                        if (shouldTrackCalls)
                        {
                            var shouldCreateTask = await ErrorUtil.ShowConfirmAsync(Resources.AppResources.ViewUtil_PageForLabelTap_Log_Call,
                                Resources.AppResources.ViewUtil_PageForLabelTap_Would_you_like_to_create_a_task_for_this_call_);

                            if (shouldCreateTask)
                            {
                                // Salesforce formatted date
                                var callActivityDate = ""; 
                                if (result.CallStartTime.HasValue)
                                {
                                    callActivityDate = DateUtil.getSalesforceDateGMTFromDate(result.CallStartTime.Value);
                                }

                                // The Task is prefilled as completed, created and owned by the
                                // current user, dated at the call's start and with the dialled
                                // number in the subject. The Who, What and Account defaults come
                                // from the record the tapped field belongs to.
                                var dictionary = new Dictionary<string, string>{
                                    { "ActivityDate", callActivityDate},
                                    { "CreatedById", App.currentSession.sessionDetails.UserId},
                                    { "OwnerId", App.currentSession.sessionDetails.UserId},
                                    { "Status", "Completed" },
                                    { "Subject", String.Format(Resources.AppResources.ViewUtil_PageForLabelTap_Call___0_, result.Telephone) }
                                };

                                var defaultValues = dictionary;

                                var parentSobjectType = SFObjectInfo.SObjectTypeForId(objectId);
                                SFDCUtil.updateCommonWhoWhatObjectsWithDefaultValues(parentSobjectType, objectId, ref defaultValues);

                                var ospvm = await ObjectSplitPageViewModel.Factory("Task", null, SFLayoutMode.LayoutModeCreate, defaultValues);

                                var tcs = new TaskCompletionSource<ObjectSplitPage>();
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    try
                                    {
                                        ObjectSplitPage objSplitPage = new ObjectSplitPage(ospvm);
                                        tcs.SetResult(objSplitPage);
                                    }
                                    catch (Exception ex)
                                    {
                                        tcs.SetException(ex);
                                    }
                                });

                                var objectSplitPage = await tcs.Task;
                                var objSplitDetailPage = objectSplitPage;
                                return objSplitDetailPage;
                            }
                        }

                    }
                    catch (System.Threading.Tasks.TaskCanceledException)
                    {
                        log.Warn("Dial Phone canceled");
                    }
                    catch (Exception exception)
                    {
                        log.Error($"Dial Phone Error : {exception}");
                        await ErrorUtil.ShowAlertAsync(Resources.AppResources.ViewUtil_PageForLabelTap_Dialing_error, Resources.AppResources.ViewUtil_PageForLabelTap_An_error_occurred_when_dialing_phone);
                    }
                    return null;
                }
                else
                {

                    // Construct urlString ourselves
                    if (!linkString.Contains("://"))
                    {
                        //construct our url
                        string returnUrl = "https://";
                        if (linkString.StartsWith("/"))
                        { //Salesforce link
                            ISalesforceSession session = App.currentSession.SfSess;
                            var sfdcServerUrl = session.getServerUrl();
                            var sfdcHost = new Uri(sfdcServerUrl);
                            urlString = sfdcHost.Host;
                            urlString = returnUrl + urlString + linkString;
                            urlString = await Task.Run(() => App.currentSession.AuthenticatedUrlStringForSFDCLinkString(urlString));
                        }
                        else
                        {
                            urlString = returnUrl + linkString;
                        }
                    }
                    else
                    {
                        urlString = linkString;
                    }
                }

                // An empty URL launches nothing.
                if (urlString.Length == 0)
                {
                    return null;
                }

                var descriptionView = DependencyService.Get<IExternalUrlHandler>();
                await descriptionView.LaunchUrl(urlString);
            }
            else
            {
                ErrorUtil.ShowNoConnectivityMessage();
            }

            return null;

        }

        /// <summary>
        /// Builds a URL for an attachment link using the same rules as PageForLabelTap, except that
        /// Salesforce links are returned as given and server-relative paths are not authenticated.
        /// </summary>
        public static string UrlForAttachmentLink(string linkString)
        {
            var urlString = "";
            var returnUrl = "";
            if (SFDCUtil.IsSFDCLink(linkString))
            {
                return linkString;
            }
            if (!linkString.Contains("://"))
            {
                //construct our url
                returnUrl = "https://";
                if (linkString.StartsWith("/"))
                { //Salesforce link
                    ISalesforceSession session = App.currentSession.SfSess;
                    var sfdcServerUrl = session.getServerUrl();
                    var sfdcHost = new Uri(sfdcServerUrl);
                    urlString = sfdcHost.Host;
                    urlString = returnUrl + urlString + linkString;
                }
                else
                {
                    urlString = returnUrl + linkString;
                }
            }
            else
            {
                urlString = linkString;
            }
            
            return urlString;
        }

        /// <summary>
        /// AddLuminosity adds the difference between the scaled and current luminosity, so
        /// luminosity 0.5 becomes 0.46 here, 0.425 in DarkerColor and 0.54 in LighterColor.
        /// </summary>
        public static Color JustAShadeDarker(Color initialColor)
        {
            return initialColor.AddLuminosity(initialColor.Luminosity*kShadeDarkerModifier - initialColor.Luminosity);
        }
        public static Color DarkerColor(Color initialColor)
        {
            return initialColor.AddLuminosity(initialColor.Luminosity * kDarkerColorModifier - initialColor.Luminosity);
        }
        public static Color TwoShadesDarker(Color initialColor)
        {
            return initialColor.AddLuminosity(initialColor.Luminosity * kTwoShadesDarkerModifier - initialColor.Luminosity);
        }
        public static Color LighterColor(Color initialColor)
        {
            return initialColor.AddLuminosity(initialColor.Luminosity*kLighterColorModifier - initialColor.Luminosity);
        }
        public static Color ShadeLighter(Color initialColor)
        {
            return initialColor.AddLuminosity(initialColor.Luminosity*kShadeLighterModifier - initialColor.Luminosity);
        }
    }
}
