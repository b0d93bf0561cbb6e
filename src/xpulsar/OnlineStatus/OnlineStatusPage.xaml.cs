/*
 * Builds a status page entirely in code with three sections (overall status, network, sync) and a
 * bottom toolbar holding a single sync-or-interrupt button. Every row is a three-column grid. The
 * controls that change are stored in fields and given initial values while the page is being
 * built. Repaint refreshes them later: it reads the unpushed-change count and the sync info on a
 * background task, then applies every control update on the main thread. Repaint runs when the
 * page appears, on each online-status-changed message, after a switch flips and after an interrupt
 * request. Network changes are turned into that same message. Each info button stores its
 * INFO_ITEM number in StyleId, and the click handler parses it back to choose the alert text.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using xpulsar.CustomRenderedControls;
using xpulsar.Util;
using xpulsar.ViewModels;
using Resources;
using xpulsar;
using Xamarin.Forms.Xaml;
using System.Diagnostics.CodeAnalysis;
using Garnovia;
using Acr.UserDialogs;
using xpulsar.Navigation;
using xpulsar.Views.Controls;

namespace xpulsar.OnlineStatus
{
    // Shows the overall status, the network status and the sync status.
    // Lets the user force offline mode, toggle autosync, start a sync or interrupt a running one.
    [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Workflow logic.")]
    public class OnlineStatusPage : LUContentPage, ILockout, INetworkListener
    {
        /// <summary>
        /// Identifies each row that shows status or has an info button. The numeric values are
        /// written into info buttons' StyleId and cast back on click, so InfoTitle and InfoString
        /// need a case for every member that gets an info button.
        /// </summary>
        private enum INFO_ITEM
        {
            /// <summary>
            /// Numbering starts at 1, so the members run from OVERALL_STATUS as 1 to SYNC_NOW as 9;
            /// for example PENDING_CHANGES is stored as "6" in StyleId.
            /// </summary>
            OVERALL_STATUS = 1,
            /// <summary>
            /// OVERALL_STATUS_REASON has a label but no info button, so no StyleId ever carries its
            /// value.
            /// </summary>
            OVERALL_STATUS_REASON,
            NETWORK_STATUS,
            /// <summary>
            /// WORK_OFFLINE and AUTOSYNC are rows with a switch rather than a status label, and
            /// SYNC_NOW is used only for the toolbar info button.
            /// </summary>
            WORK_OFFLINE,
            LAST_SUCCESSFUL_SYNC_TIME_SINCE,
            PENDING_CHANGES,
            LAST_SUCCESSFUL_SYNC_STATUS,
            AUTOSYNC,
            SYNC_NOW,
        }

        /// <summary>
        /// The controls that Repaint rewrites are assigned once each, in the matching
        /// Create...Layout method called from the constructor, and are null until then.
        /// </summary>
        private LULabel _overallStatusLabel;
        private LULabel _overallStatusReasonLabel;

        /// <summary>
        /// Circle buttons are for display only: CreateCircleView makes them InputTransparent, and
        /// UpdateCircleView recolours them.
        /// </summary>
        private LUButton _overallStatusCircle;

        private LULabel _networkStatusLabel;

        private LUButton _networkStatusCircle;

        /// <summary>
        /// This switch shows ON when online mode is disabled. The same inversion appears in
        /// UpdateToggleSwitch, in Repaint and in Toggle_Toggled.
        /// </summary>
        private Xamarin.Forms.Switch _workOfflineToggle;

        private LULabel _lastSuccessfulSyncTimeLabel;

        private LULabel _pendingChangesLabel;

        private LULabel _lastSyncStatusLabel;

        private LUButton _lastSyncStatusCircle;
        
        private Xamarin.Forms.Switch _autosyncToggle;

        /// <summary>
        /// One toolbar button serves both actions. Its current mode is recorded in StyleId as one
        /// of the two constants below, and SyncButton_Clicked reads that value to decide what to
        /// do.
        /// </summary>
        private LightningIconButton _syncOrInterruptButton;

        /// <summary>
        /// These are compared by value in SyncButton_Clicked; any StyleId other than
        /// SYNC_BUTTON_ACTION_SYNC is handled as an interrupt request.
        /// </summary>
        const string SYNC_BUTTON_ACTION_SYNC = "Button_SyncNow";
        const string SYNC_BUTTON_ACTION_INTERRUPT = "Button_Interrupt";

        /// <summary>
        /// The two settings are crossed: the page background takes the main text colour and the
        /// page text takes the main background colour, so this page renders in inverted colours.
        /// </summary>
        private Xamarin.Forms.Color _backgroundColor = Setting.Instance.MainTextColor;
        private Xamarin.Forms.Color _textColor = Setting.Instance.MainBackgroundColor;

        /// <summary>
        /// Every Create... call below also fills its control from the current state, so the page
        /// shows values even before the first Repaint.
        /// </summary>
        public OnlineStatusPage()
            : base(true, true)
        {
            this.Title = AppResources.OnlineStatus;

            this.MainLayout.BackgroundColor = _backgroundColor;

            ScrollView scroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };

            StackLayout bodyLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20),
                Spacing = 10,
            };

            // Rows are added in their visual top-to-bottom order, with section spacers between the
            // overall, network and sync groups.
            bodyLayout.Children.Add(CreateOverallStatusLayout());
            bodyLayout.Children.Add(CreateOverallStatusReasonLayout());
            bodyLayout.Children.Add(CreateSectionSpacer());

            bodyLayout.Children.Add(CreateNetworkLabelLayout());
            bodyLayout.Children.Add(CreateNetworkStatusLayout());
            bodyLayout.Children.Add(CreateWorkOfflineLayout());
            bodyLayout.Children.Add(CreateSectionSpacer());

            bodyLayout.Children.Add(CreateSyncLabelLayout());
            bodyLayout.Children.Add(CreateSyncLastTimeLayout());
            bodyLayout.Children.Add(CreatePendingChangesLayout());
            bodyLayout.Children.Add(CreateSyncLastResultLayout());
            bodyLayout.Children.Add(CreateAutosyncLayout());

            scroll.Content = bodyLayout;

            // AddBottomToolbarItems assigns _syncOrInterruptButton, which Repaint later updates
            // through UpdateSyncOrInterruptButton.
            StackLayout bottomToolbar = new BottomToolbar();

            AddBottomToolbarItems(bottomToolbar);

            TopToolbar toolbar = GetStandardNavigationToolbar(this, this.Title);

            // The children are added in screen order: navigation toolbar, then the scrolling body,
            // then the bottom toolbar.
            this.MainLayout.Children.Add(toolbar);
            this.MainLayout.Children.Add(scroll);
            this.MainLayout.Children.Add(bottomToolbar);
        }

        /// <summary>
        /// The page subscribes before the first Repaint, so any status change that arrives while
        /// that repaint is running triggers another one.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Each appearance adds this subscription and each disappearance removes it in
            // OnDisappearing, so the two must stay paired.
            MessagingCenter.Subscribe<OnlineManager>(this, Setting.NOTIF_ONLINE_STATUS_CHANGED, OnlineStatusChangeHandler);

            Repaint();

            // While registered, the page receives network changes in NetworkChangeDidOccur, which
            // rebroadcasts them as the status-changed message handled just above.
            NetworkUtil.AddNetworkListener(this);
        }

        /// <summary>
        /// The sender is ignored; any status-changed message repaints the whole page.
        /// </summary>
        private void OnlineStatusChangeHandler(OnlineManager sender)
        {
            Repaint();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<OnlineManager>(this, Setting.NOTIF_ONLINE_STATUS_CHANGED);

            NetworkUtil.RemoveNetworkListener(this);
        }

        /// <summary>
        /// The work is fire-and-forget. Subsystem queries run on a thread-pool task, and all
        /// control updates are queued with BeginInvokeOnMainThread, because controls may only be
        /// changed on the main thread. Overlapping calls are possible, and the last one to reach
        /// the main thread sets the final values.
        /// </summary>
        private void Repaint()
        {
            Task.Run(() =>
            {
                ISalesforceSubsystem sfSub = App.currentSession.SfSub;

                ErrorContainer errors = new ErrorContainer();
                // dbRes starts as an error, so without a subsystem the warning below is still
                // logged.
                DbResult_t dbRes = DbResult_t.DB_RESULT_ERROR;

                OnlineManager om = OnlineManager.Instance;

                // The count starts from the cached value, so when there is no subsystem that value
                // is written back unchanged.
                uint numChanges = om.NumUnpushedChanges;

                if (sfSub != null)
                {
                    dbRes = (DbResult_t)sfSub.calcNumUnpushedChanges(errors, ref numChanges);
                }
                if (dbRes != DbResult_t.DB_RESULT_OK)
                {
                    log.Warn(string.Format("calcNumUnpushedChanges failed ({0}), but ignoring...", dbRes));
                }

                // Storing the count on the shared OnlineManager lets the pending-changes label and
                // the overall circle text, which both read NumUnpushedChanges, show it.
                om.NumUnpushedChanges = numChanges;

                DateTime nowDateTime = DateTime.UtcNow;
                // Ticks are 100 ns, so dividing by TicksPerSecond (10,000,000) gives whole
                // seconds. The last sync time is converted the same way, so the two values can be
                // subtracted.
                Int64 nowUtc = nowDateTime.Ticks / TimeSpan.TicksPerSecond;

                string lastSyncStartTime = "";

                string lastSuccessSyncStart = "";
                string lastSuccessSyncEnd = "";
                int numSyncsFound = 0;
                int numIterations = 0;
                bool hasFutureSyncTimes = false;
                SyncState_t syncState = SyncState_t.SYNC_STATE_DONE;

                // These arguments are built the same way as those SyncButton_Clicked passes to
                // DoSync.
                SyncArgs syncArgs = new SyncArgs();
                syncArgs.initializeForNormalSync();

                // As with calcNumUnpushedChanges above, the sync info is read only when the
                // subsystem exists; otherwise dbRes keeps its previous value and no time is shown.
                if (sfSub != null)
                {
                    dbRes = (DbResult_t)sfSub.getSyncInfo(errors, syncArgs,
                                                          out lastSuccessSyncStart, out lastSuccessSyncEnd,
                                                          ref numSyncsFound, ref numIterations, ref hasFutureSyncTimes,
                                                          ref syncState);
                }
                // A time is used only when the lookup succeeded and found at least one sync. With
                // zero syncs, lastSyncStartTime stays empty and the fallback text below is kept.
                if (dbRes == DbResult_t.DB_RESULT_OK && numSyncsFound > 0)
                {
                    // When no sync is in progress, the end of the last successful sync is used;
                    // otherwise its start is used, so despite its name this variable can hold an
                    // end time.
                    lastSyncStartTime = syncState == SyncState_t.SYNC_STATE_NOT_IN_PROGRESS ? lastSuccessSyncEnd : lastSuccessSyncStart;
                }

                // The fallback text stays when no time string was found, or when parsing or
                // formatting below throws.
                string lastSyncAgeString = AppResources.UnableToDetermineLastSyncTime;
                if (lastSyncStartTime.Length > 0)
                {
                    try
                    {
                        DateTime lastSyncDateTime = DateUtil.getDateTimeFromSalesforceDateTime(lastSyncStartTime);

                        Int64 lastSyncTime = lastSyncDateTime.Ticks / TimeSpan.TicksPerSecond;

                        // Example: a last sync 7,200 seconds before now gives numSecondsElapsed of
                        // 7200. That value is turned into display text and placed into the
                        // LastSuccessSyncXDaysAgo format.
                        Int64 numSecondsElapsed = nowUtc - lastSyncTime;

                        string numSecondsString = NumberFormatUtil.GetDisplayStringFromSecondsElapsed(numSecondsElapsed);

                        lastSyncAgeString = string.Format(AppResources.LastSuccessSyncXDaysAgo, numSecondsString);
                    }
                    catch { }
                }

                // Everything from here touches controls, so it runs on the main thread. The
                // closure captures the lastSyncAgeString computed above.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ONLINE_STATUS status = om.CalcOnlineStatus();

                    UpdateCircleView(_overallStatusCircle, INFO_ITEM.OVERALL_STATUS);
                    UpdateStatusLabel(_overallStatusLabel, INFO_ITEM.OVERALL_STATUS);
                    UpdateStatusLabel(_overallStatusReasonLabel, INFO_ITEM.OVERALL_STATUS_REASON);

                    UpdateCircleView(_networkStatusCircle, INFO_ITEM.NETWORK_STATUS);
                    UpdateStatusLabel(_networkStatusLabel, INFO_ITEM.NETWORK_STATUS);
                    // Setting IsToggled raises Toggled only when the value changes. Toggle_Toggled
                    // then writes the same value back to OnlineManager and calls Repaint once
                    // more, and that second pass finds nothing to change.
                    _workOfflineToggle.IsToggled = !om.OnlineEnabled;

                    // This is the only place the computed age text reaches the label; construction
                    // passes no override, so the label starts blank.
                    UpdateStatusLabel(_lastSuccessfulSyncTimeLabel, INFO_ITEM.LAST_SUCCESSFUL_SYNC_TIME_SINCE, lastSyncAgeString);
                    UpdateStatusLabel(_pendingChangesLabel, INFO_ITEM.PENDING_CHANGES);
                    UpdateCircleView(_lastSyncStatusCircle, INFO_ITEM.LAST_SUCCESSFUL_SYNC_STATUS);
                    UpdateStatusLabel(_lastSyncStatusLabel, INFO_ITEM.LAST_SUCCESSFUL_SYNC_STATUS);
                    _autosyncToggle.IsToggled = om.AutosyncEnabled;

                    // The button switches between Sync Now and Interrupt only when a repaint
                    // re-evaluates whether the sync thread is running.
                    UpdateSyncOrInterruptButton(_syncOrInterruptButton);
                });
            });
        }

        // spacing row for text labels
        private BoxView CreateSectionSpacer()
        {
            // This is a fixed 44-unit transparent row. Its minimum height equals its requested
            // height, so layout does not shrink it.
            BoxView spacerBox = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MinimumHeightRequest = 44f,
                HeightRequest = 44f,
            };

            return spacerBox;
        }

        // spacing for columns in the checkbox info rows
        private BoxView CreateLabelSpacer()
        {
            // The box is 30 units wide, the same as a status circle, so the reason text lines up
            // under the overall status text beside the circle.
            BoxView spacerBox = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                MinimumWidthRequest = 30,
                WidthRequest = 30
            };

            return spacerBox;
        }

        // creates the section heading label (overall status, network, sync)
        private LULabel CreateSectionLabel(string labelText)
        {
            // Section headings use a fixed size of 25 in the bold font, larger than the line
            // labels from CreateLineLabel.
            LULabel label = new LULabel
            {
                Text = labelText,
                FontSize = 25,
                TextColor = _textColor,
                FontFamily = Setting.Instance.FontFamilyBold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };

            return label;
        }

        // Creates the overall status layout (left, center, right)
        private Grid CreateOverallStatusLayout()
        {
            LULabel leftLabel = CreateSectionLabel(AppResources.OverallStatus);

            // The circle and label get their current values now, and Repaint overwrites them
            // later.
            _overallStatusCircle = CreateCircleView(INFO_ITEM.OVERALL_STATUS);
            _overallStatusLabel = CreateLineLabel(""); // text is set below
            UpdateStatusLabel(_overallStatusLabel, INFO_ITEM.OVERALL_STATUS);

            StackLayout centerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };
            centerLayout.Children.Add(_overallStatusCircle);
            centerLayout.Children.Add(_overallStatusLabel);

            LUButton rightButton = CreateInfoButton(INFO_ITEM.OVERALL_STATUS);

            Grid gridLayout = CreateLineGrid(leftLabel, centerLayout, rightButton);
            return gridLayout;
        }

        private Grid CreateOverallStatusReasonLayout()
        {
            // Passing labelFontSize overrides CreateLineLabel's default main font size, so the
            // reason reads as a smaller line under the status.
            _overallStatusReasonLabel = CreateLineLabel("", Setting.Instance.labelFontSize); // text is set below
            UpdateStatusLabel(_overallStatusReasonLabel, INFO_ITEM.OVERALL_STATUS_REASON);

            BoxView leftSpacer = CreateLabelSpacer();

            StackLayout centerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };
            centerLayout.Children.Add(leftSpacer);
            centerLayout.Children.Add(_overallStatusReasonLabel);

            // Only the centre column is filled; the empty left and right cells keep the text under
            // the status value.
            Grid gridLayout = CreateLineGrid(null, centerLayout, null);
            return gridLayout;
        }

        /// <summary>
        /// Every row shares this column plan: two equal star columns split the width left after a
        /// fixed 40-unit info-button column. For example, a 400-unit row gives about 180 units to
        /// each star column, ignoring column spacing. A null view leaves its cell empty.
        /// </summary>
        private Grid CreateLineGrid(View leftView, View centerView, View rightView)
        {
            Grid gridLayout = new Grid();
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

            if (leftView != null)
            {
                gridLayout.Children.Add(leftView, 0, 0);
            }
            if (centerView != null)
            {
                gridLayout.Children.Add(centerView, 1, 0);
            }
            if (rightView != null)
            {
                gridLayout.Children.Add(rightView, 2, 0);
            }

            return gridLayout;
        }

        // right under overall status, creates the Network box (network label)
        private Grid CreateNetworkLabelLayout()
        {
            LULabel leftLabel = CreateSectionLabel(AppResources.Network);

            // no second or third label, we only need the network status labels
            Grid gridLayout = CreateLineGrid(leftLabel, null, null);
            return gridLayout;
        }

        /// <summary>
        /// A 30 by 30 button with CornerRadius 15, half its size, draws as a circle that can hold
        /// text, and InputTransparent keeps it from taking taps.
        /// </summary>
        private LUButton CreateCircleView(INFO_ITEM infoItem)
        {
            LUButton circleView = new LUButton
            {
                ParentDisposable = this,
                MinimumWidthRequest = 30,
                WidthRequest = 30,
                MinimumHeightRequest = 30,
                HeightRequest = 30,
                CornerRadius = 15,
                InputTransparent = true,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                BorderColor = Color.White,
                BorderWidth = 2,
                Padding = new Thickness(0)
            };

            // The circle gets its colour and visibility from the current state before it is
            // returned.
            UpdateCircleView(circleView, infoItem);
            return circleView;
        }

        /// <summary>
        /// Only OVERALL_STATUS, NETWORK_STATUS and LAST_SUCCESSFUL_SYNC_STATUS change the circle;
        /// any other item leaves it as it is. Only the overall circle gets text, computed from the
        /// status and the unpushed count.
        /// </summary>
        private void UpdateCircleView(LUButton circleView, INFO_ITEM infoItem)
        {
            if (infoItem == INFO_ITEM.OVERALL_STATUS)
            {
                ONLINE_STATUS status = OnlineManager.Instance.CalcOnlineStatus();

                Color color = OnlineStatusButton.CalcColor(status);
                string text = OnlineStatusButton.CalcText(status, OnlineManager.Instance.NumUnpushedChanges);

                circleView.BackgroundColor = color;
                circleView.Text = text;
            }
            else if (infoItem == INFO_ITEM.NETWORK_STATUS)
            {
                // The circle is green with connectivity and red without it. The label beside it
                // uses the same check in UpdateStatusLabel.
                Color color = NetworkUtil.HasConnectivity() ? Color.Green : Color.Red;
                circleView.BackgroundColor = color;
            }
            else if (infoItem == INFO_ITEM.LAST_SUCCESSFUL_SYNC_STATUS)
            {
                // Without a subsystem the result circle is hidden, and only the final branch below
                // makes it visible again.
                if (App.currentSession.SfSub == null)
                {
                    circleView.IsVisible = false;
                    return;
                }

                // While the sync thread runs, the circle stays hidden, matching the in-progress
                // text set by UpdateStatusLabel.
                bool syncInProgress = App.currentSession.SfSub.getSyncThreadRunning();
                if (syncInProgress)
                {
                    circleView.IsVisible = false; // until we know the result, don't show anything
                    return;
                }

                // The circle is green when LastSyncResult is true and red otherwise. Visibility is
                // restored here because either earlier branch may have hidden it.
                Color circleColor = OnlineManager.Instance.LastSyncResult ? Color.Green : Color.Red;
                circleView.BackgroundColor = circleColor;
                circleView.IsVisible = true;
            }
        }

        /// <summary>
        /// This sets a label's text from the current state for one item; items without a branch,
        /// such as WORK_OFFLINE, leave the text unchanged. labelTextOverride is read only for
        /// LAST_SUCCESSFUL_SYNC_TIME_SINCE, whose text Repaint computes.
        /// </summary>
        private void UpdateStatusLabel(
            LULabel statusLabel,
            INFO_ITEM infoItem,
            string labelTextOverride = "")
        {
            if (infoItem == INFO_ITEM.OVERALL_STATUS)
            {
                ONLINE_STATUS status = OnlineManager.Instance.CalcOnlineStatus();
                string labelText = OnlineStatusButton.CalcLabelText(status);

                statusLabel.Text = labelText;
            }
            else if (infoItem == INFO_ITEM.OVERALL_STATUS_REASON)
            {
                string reasonText = OnlineManager.Instance.CalcOverallStatusReason();
                statusLabel.Text = reasonText;
            }
            else if (infoItem == INFO_ITEM.NETWORK_STATUS)
            {
                // The text is wrapped in parentheses to sit beside the coloured circle, e.g. "("
                // plus the Connected resource plus ")".
                string labelText = NetworkUtil.HasConnectivity() ?
                    "(" + AppResources.Connected + ")" :
                    "(" + AppResources.NotConnected + ")";

                statusLabel.Text = labelText;
            }
            else if (infoItem == INFO_ITEM.LAST_SUCCESSFUL_SYNC_TIME_SINCE)
            {
                statusLabel.Text = labelTextOverride;
            }
            else if (infoItem == INFO_ITEM.PENDING_CHANGES)
            {
                uint pendingChanges = OnlineManager.Instance.NumUnpushedChanges;
                // The singular string is used for exactly 1 and the plural for anything else,
                // including 0. For example, 3 formats YouHaveXSyncChanges with 3.
                string labelText = string.Format(pendingChanges == 1 ? AppResources.YouHave1SyncChange : AppResources.YouHaveXSyncChanges, pendingChanges);

                statusLabel.Text = labelText;
            }
            else if (infoItem == INFO_ITEM.LAST_SUCCESSFUL_SYNC_STATUS)
            {
                string labelText;

                ISalesforceSubsystem subsystem = App.currentSession.SfSub;
                // Without a subsystem the label shows Unknown in parentheses and stops here,
                // matching the hidden circle.
                if (subsystem == null)
                {
                    labelText = "(" + AppResources.Unknown + ")";
                    statusLabel.Text = labelText;
                    return;
                }

                // A running sync takes priority over the stored LastSyncResult, so the label reads
                // in progress even if the previous attempt failed.
                bool syncInProgress = subsystem.getSyncThreadRunning();
                if (syncInProgress)
                {
                    labelText = "(" + AppResources.CurrentlyInProgress + ")";
                }
                else
                {
                    labelText = OnlineManager.Instance.LastSyncResult ?
                        "(" + AppResources.Successful + ")" :
                        "(" + AppResources.Incomplete + ")";
                }

                statusLabel.Text = labelText;
            }
        }

        // Creates the network status layout (left, center, right)
        private Grid CreateNetworkStatusLayout()
        {
            // A colon is appended to the resource text for the left-hand caption.
            LULabel leftLabel = CreateLineLabel(AppResources.OnlineStatus_WiFiConnectionStatus + ":");

            _networkStatusCircle = CreateCircleView(INFO_ITEM.NETWORK_STATUS);
            _networkStatusLabel = CreateLineLabel(""); // text is set below
            UpdateStatusLabel(_networkStatusLabel, INFO_ITEM.NETWORK_STATUS);

            StackLayout centerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };
            centerLayout.Children.Add(_networkStatusCircle);
            centerLayout.Children.Add(_networkStatusLabel);

            LUButton rightButton = CreateInfoButton(INFO_ITEM.NETWORK_STATUS);

            Grid gridLayout = CreateLineGrid(leftLabel, centerLayout, rightButton);
            return gridLayout;
        }
        // Creates the layout for work offline
        private Grid CreateWorkOfflineLayout()
        {
            LULabel leftLabel = CreateLineLabel(AppResources.OnlineStatus_ForceWorkOffline + ":");

            // The switch already holds its initial value here, so the ON/OFF suffix reflects the
            // state at construction.
            _workOfflineToggle = CreateToggleSwitch(INFO_ITEM.WORK_OFFLINE);
            
            string onoffText = _workOfflineToggle.IsToggled ? "ON" : "OFF";
            // The AutomationId is assigned only here, e.g. Switch_WorkOffline_ON when offline was
            // forced at construction; later toggles leave it unchanged.
            _workOfflineToggle.AutomationId = "Switch_WorkOffline_" + onoffText;

            LUButton rightButton = CreateInfoButton(INFO_ITEM.WORK_OFFLINE);

            Grid gridLayout = CreateLineGrid(leftLabel, _workOfflineToggle, rightButton);
            return gridLayout;
        }

        private Grid CreateSyncLabelLayout()
        {
            LULabel leftLabel = CreateSectionLabel(AppResources.Sync);

            Grid gridLayout = CreateLineGrid(leftLabel, null, null);
            return gridLayout;
        }

        private Grid CreateSyncLastTimeLayout()
        {
            _lastSuccessfulSyncTimeLabel = CreateLineLabel(""); // text set below
            _lastSuccessfulSyncTimeLabel.AutomationId = "Label_LastSync";
            // No override is passed, so this label starts empty until Repaint supplies the age
            // text.
            UpdateStatusLabel(_lastSuccessfulSyncTimeLabel, INFO_ITEM.LAST_SUCCESSFUL_SYNC_TIME_SINCE);

            LUButton rightButton = CreateInfoButton(INFO_ITEM.LAST_SUCCESSFUL_SYNC_TIME_SINCE);

            // The text sits in the left column and the centre column stays empty.
            Grid gridLayout = CreateLineGrid(_lastSuccessfulSyncTimeLabel, null, rightButton);
            return gridLayout;
        }

        private Grid CreatePendingChangesLayout()
        {
            _pendingChangesLabel = CreateLineLabel(""); // text set below
            UpdateStatusLabel(_pendingChangesLabel, INFO_ITEM.PENDING_CHANGES);

            LUButton rightButton = CreateInfoButton(INFO_ITEM.PENDING_CHANGES);

            Grid gridLayout = CreateLineGrid(_pendingChangesLabel, null, rightButton);
            return gridLayout;
        }

        private Grid CreateSyncLastResultLayout()
        {
            LULabel leftLabel = CreateLineLabel(AppResources.LastAttemptedSyncStatus + ":");

            // The circle may start hidden if there is no subsystem or a sync is running.
            _lastSyncStatusCircle = CreateCircleView(INFO_ITEM.LAST_SUCCESSFUL_SYNC_STATUS);
            _lastSyncStatusLabel = CreateLineLabel(""); // text is set below
            UpdateStatusLabel(_lastSyncStatusLabel, INFO_ITEM.LAST_SUCCESSFUL_SYNC_STATUS);

            StackLayout centerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };
            centerLayout.Children.Add(_lastSyncStatusCircle);
            centerLayout.Children.Add(_lastSyncStatusLabel);

            LUButton rightButton = CreateInfoButton(INFO_ITEM.LAST_SUCCESSFUL_SYNC_STATUS);

            Grid gridLayout = CreateLineGrid(leftLabel, centerLayout, rightButton);
            return gridLayout;
        }

        private Grid CreateAutosyncLayout()
        {
            LULabel leftLabel = CreateLineLabel(AppResources.Autosync + ":");

            // Unlike the work-offline switch, this one shows OnlineManager's value directly
            // without inversion.
            _autosyncToggle = CreateToggleSwitch(INFO_ITEM.AUTOSYNC);

            LUButton rightButton = CreateInfoButton(INFO_ITEM.AUTOSYNC);

            Grid gridLayout = CreateLineGrid(leftLabel, _autosyncToggle, rightButton);
            return gridLayout;
        }

        /// <summary>
        /// -1 marks "use the main font size"; any other value, such as labelFontSize, is used as
        /// given.
        /// </summary>
        private LULabel CreateLineLabel(string labelText, double fontSize = -1)
        {
            LULabel label = new LULabel
            {
                Text = labelText,
                FontSize = fontSize == -1 ? Setting.Instance.mainFontSize : fontSize,
                TextColor = _textColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };

            return label;
        }

        private Xamarin.Forms.Switch CreateToggleSwitch(INFO_ITEM infoItem)
        {
            // Both switches share Toggle_Toggled, which tells them apart by reference.
            Xamarin.Forms.Switch toggle = new Xamarin.Forms.Switch { HorizontalOptions = LayoutOptions.Start };
            // The handler is attached before UpdateToggleSwitch sets the initial value. If that
            // value changes IsToggled, Toggled fires while the page field is still unassigned, so
            // Toggle_Toggled matches neither switch and only calls Repaint.
            toggle.Toggled += Toggle_Toggled;
            // A matching detach is registered with the page's disposables.
            this.AddDisposable(() => { toggle.Toggled -= Toggle_Toggled; });

            UpdateToggleSwitch(toggle, infoItem);

            return toggle;
        }

        /// <summary>
        /// WORK_OFFLINE is inverted: forced offline shows ON when OnlineEnabled is false. Whichever
        /// item is passed, the switch is disabled while OfflineModeWithSync is set.
        /// </summary>
        private void UpdateToggleSwitch(Xamarin.Forms.Switch toggle, INFO_ITEM infoItem)
        {
            OnlineManager om = OnlineManager.Instance;

            if (infoItem == INFO_ITEM.WORK_OFFLINE)
            {
                toggle.IsToggled = !om.OnlineEnabled;
            }
            else if (infoItem == INFO_ITEM.AUTOSYNC)
            {
                toggle.IsToggled = om.AutosyncEnabled;
            }

            toggle.IsEnabled = !om.OfflineModeWithSync;
        }

        /// <summary>
        /// This writes the switch state back to the shared OnlineManager, inverted for work
        /// offline, then repaints so the labels and the sync button follow. A sender that matches
        /// neither field changes nothing but still causes a repaint.
        /// </summary>
        private void Toggle_Toggled(object sender, ToggledEventArgs e)
        {
            Xamarin.Forms.Switch toggle = (Xamarin.Forms.Switch)sender;

            OnlineManager om = OnlineManager.Instance;

            if (toggle == _workOfflineToggle)
            {
                om.OnlineEnabled = !toggle.IsToggled;
            }
            else if (toggle == _autosyncToggle)
            {
                om.AutosyncEnabled = toggle.IsToggled;
            }

            Repaint();
        }

        private LUButton CreateInfoButton(INFO_ITEM infoItem)
        {
            // Info buttons in the body default to the page background colour; the toolbar one
            // passes Transparent instead.
            return CreateInfoButton(infoItem, _backgroundColor);
        }

        private LUButton CreateInfoButton(INFO_ITEM infoItem, Xamarin.Forms.Color backgroundColor)
        {
            // StyleId holds the INFO_ITEM as an integer string, e.g. AUTOSYNC becomes "8", which
            // SyncButtonInfo_Clicked parses back.
            LUButton infoButton = new LUButton
            {
                ParentDisposable = this,
                Text = "i",
                FontFamily = Setting.Instance.FontFamilyBold,
                FontSize = 15,
                TextColor = Setting.Instance.colorForLinks,
                BackgroundColor = backgroundColor,
                MinimumHeightRequest = 30,
                HeightRequest = 30,
                MinimumWidthRequest = 30,
                WidthRequest = 30,
                CornerRadius = 15,
                BorderColor = Setting.Instance.colorForLinks,
                BorderWidth = 1,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                StyleId = Convert.ToString((int)infoItem),
                Padding = new Thickness(0),
            };

            // Removing before adding keeps the handler attached exactly once; on a new button the
            // removal does nothing.
            infoButton.Clicked -= SyncButtonInfo_Clicked;
            infoButton.Clicked += SyncButtonInfo_Clicked;
            this.AddDisposable(() => { infoButton.Clicked -= SyncButtonInfo_Clicked; });

            return infoButton;
        }

        private void AddBottomToolbarItems(StackLayout bottomToolbar)
        {
            // This assigns the field that Repaint later passes to UpdateSyncOrInterruptButton.
            _syncOrInterruptButton = CreateSyncOrInterruptButton();
            bottomToolbar.Children.Add(_syncOrInterruptButton);

            // The expanding spacer pushes the SYNC_NOW info button to the right end, with the sync
            // button on the left.
            BoxView expandingSpacer = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand };
            bottomToolbar.Children.Add(expandingSpacer);

            LUButton infoButton = CreateInfoButton(INFO_ITEM.SYNC_NOW, Color.Transparent);
            bottomToolbar.Children.Add(infoButton);
        }

        private LightningIconButton CreateSyncOrInterruptButton()
        {
            // The ?? passes an empty string to the constructor if the SyncNow resource is null.
            LightningIconButton compositeButton =
                new LightningIconButton(
                        this,
                        LightningUtilityIcon.UtilitySync,
                        AppResources.SyncNow ?? "",
                        iconFirst: true)
                {
                    TextColor = Setting.Instance.colorForLinks,
                    IconColor = Setting.Instance.pulsarOrange,
                    BackgroundColor = Xamarin.Forms.Color.Transparent,
                    FontSize = Setting.Instance.toolbarIconSize,
                    FontFamily = Setting.Instance.FontFamilyBold,
                };

            compositeButton.Clicked -= SyncButton_Clicked;
            compositeButton.Clicked += SyncButton_Clicked;

            this.AddDisposable(() => { compositeButton.Clicked -= SyncButton_Clicked; });

            // The passed button is used because _syncOrInterruptButton is assigned only after this
            // method returns.
            UpdateSyncOrInterruptButton(compositeButton);

            return compositeButton;
        }

        /// <summary>
        /// The mode depends on whether the sync thread is running and is recorded in StyleId for
        /// SyncButton_Clicked. Interrupt mode is always enabled; sync mode is enabled only with
        /// connectivity. Font sizes are reapplied on every call.
        /// </summary>
        private void UpdateSyncOrInterruptButton(LightningIconButton compositeButton)
        {
            OnlineManager om = OnlineManager.Instance;
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;
            LUButton textButton = compositeButton.TextButton;
            textButton.FontSize = Setting.Instance.toolbarFontSize;
            LULabel iconLabel = compositeButton.IconLabel;
            iconLabel.FontSize = Setting.Instance.toolbarIconSize;

            // toggle the text
            bool syncInProgress = sfSub != null && sfSub.getSyncThreadRunning();
            if (syncInProgress)
            {
                iconLabel.LightningIcon = LightningUtilityIcon.UtilityClose;
                textButton.Text = AppResources.Interrupt;
                compositeButton.IconColor = Setting.Instance.PulsarBlueColor;
                compositeButton.StyleId = SYNC_BUTTON_ACTION_INTERRUPT;
                compositeButton.IsEnabled = true;
                compositeButton.Opacity = 1;
            }
            else
            {
                iconLabel.LightningIcon = LightningUtilityIcon.UtilitySync;
                textButton.Text = AppResources.SyncNow;
                compositeButton.IconColor = Setting.Instance.pulsarOrange;
                compositeButton.StyleId = SYNC_BUTTON_ACTION_SYNC;
                // Without connectivity the button is disabled and drawn at half opacity. A later
                // network change triggers a Repaint that re-enables it once connectivity returns.
                if (UserSession.hasConnectivity())
                {
                    compositeButton.IsEnabled = true;
                    compositeButton.Opacity = 1;
                }
                else
                {
                    compositeButton.IsEnabled = false;
                    compositeButton.Opacity = 0.5;
                }
            }
        }

        // upon user button press this method determines if the app should start a sync or an interrupt, depending on the mode the button is in
        private async void SyncButton_Clicked(object sender, EventArgs e)
        {
            // The whole action runs inside AcquireLockAsync, including awaiting DoSync and any
            // follow-up step.
            await this.AcquireLockAsync(async () =>
            {
                // The mode comes from StyleId as last set by UpdateSyncOrInterruptButton, so it
                // reflects the most recent repaint rather than a fresh check of the sync thread.
                string actionId = _syncOrInterruptButton.StyleId;

                // look at the button to determine if we are 1) syncing, or 2) requesting an interrupt
                if (actionId == SYNC_BUTTON_ACTION_SYNC)
                {
                    log.Info("Manual sync requested");

                    // The page pops itself before the sync starts, so the HUD and result handling
                    // below run after it has left the navigation stack.
                    await LUNavigation.PopAsync();

                    // The awaiter's subscriptions drive a HUD: sync-started shows it, and the
                    // first update or done message hides it and drops all remaining subscriptions.
                    OnlineStatusSyncAwaiter syncAwaiter = new OnlineStatusSyncAwaiter();

                    syncAwaiter.Subscribe<UserSession>(Setting.NOTIF_SYNC_STARTED, (sesh) =>
                    {
                        // Unsubscribing from started first means the HUD is shown at most once for
                        // this sync.
                        syncAwaiter.Unsubscribe<UserSession>(Setting.NOTIF_SYNC_STARTED);

                        // The returned task is stored in a local and not awaited, so the handler
                        // returns at once.
                        var t = ViewUtil.ShowHudIfPossible(AppResources.SyncNow, AppResources.PreparingToSync);
                    });

                    syncAwaiter.Subscribe<UserSession>(Setting.NOTIF_SYNC_UPDATE, (sesh) =>
                    {
                        // since the online status page has no error UI, we'll just
                        // cancel our bridge HUD to go back to the spinner on the top bar
                        ViewUtil.HideHudIfExists();

                        syncAwaiter.UnsubscribeAll<UserSession>();
                    });

                    syncAwaiter.Subscribe<UserSession>(Setting.NOTIF_SYNC_DONE, (sesh) =>
                    {
                        ViewUtil.HideHudIfExists();

                        syncAwaiter.UnsubscribeAll<UserSession>();
                    });

                    SyncArgs syncArgs = new SyncArgs();
                    syncArgs.initializeForNormalSync();

                    var syncTask = App.currentSession.DoSync(syncArgs);
                    // The awaited result picks the follow-up: a blocked user is logged out, a
                    // revoked state calls RefreshLogin(false), and a required session refresh
                    // shows a HUD before refreshing. Any other result needs nothing further here.
                    SyncResult_t syncRes = await syncTask;

                    if (syncRes == SyncResult_t.SYNC_RESULT_PULSAR_USER_BLOCKED)
                    {
                        await App.currentSession.LogoutSession(true);
                    }
                    else if (syncRes == SyncResult_t.SYNC_RESULT_RESYNC_REQUIRED_REVOKED)
                    {
                        App.currentSession.RefreshLogin(false);
                    }
                    else if (syncRes == SyncResult_t.SYNC_RESULT_SESSION_REFRESH_REQUIRED)
                    {
                        await ViewUtil.ShowHudIfPossible(AppResources.OnlineStatusPage_SyncButton_Clicked_Refreshing_Session___);
                        await App.currentSession.RefreshSession();
                    }
                }
                else
                {
                    log.Info("Manual interrupt requested");

                    ErrorContainer errors = new ErrorContainer();
                    ISalesforceSubsystem sfSub = App.currentSession.SfSub;
                    // Only SYNC_RESULT_SUCCESS counts as success. Otherwise the collected error
                    // messages are logged with the result code, and an alert is shown.
                    SyncResult_t interruptRes = sfSub.requestSyncInterrupt(errors);
                    if (interruptRes != SyncResult_t.SYNC_RESULT_SUCCESS)
                    {
                        String errMessages = errors.getFormattedMessages();
                        log.Error(String.Format("Sync interrupt failed with sync result code: {0}, and error message: {1}", interruptRes, errMessages));
                        // display error
                        await this.DisplayAlert(AppResources.OnlineStatusPage_SyncButton_Clicked_Sync_Interrupt_Request, AppResources.OnlineStatusPage_SyncButton_Clicked_Sync_was_unable_to_be_interrupted_at_this_time_, AppResources.OK);
                    }

                    // refresh the page to show the new state
                    Repaint();
                }
            });
        }

        // handles the "i" info buttons
        private async void SyncButtonInfo_Clicked(object sender, EventArgs e)
        {
            // StyleId is read from the sender: an exact LUButton type uses it directly, while
            // anything else, including subclasses, is cast to ContentView. The string is parsed
            // and cast to INFO_ITEM, e.g. "3" gives NETWORK_STATUS, whose title and text are shown
            // in an alert.
            await this.AcquireLockAsync(async () =>
            {
                string styleId;
                if (sender.GetType() == typeof(LUButton))
                {
                    LUButton button = (LUButton)sender;
                    styleId = button.StyleId;
                }
                else
                {
                    ContentView view = (ContentView)sender;
                    styleId = view.StyleId;
                }
                int originalValue = Convert.ToInt32(styleId); // the int value corresponds to INFO_ITEM
                INFO_ITEM infoItem = (INFO_ITEM)originalValue;

                await this.DisplayAlert(InfoTitle(infoItem), InfoString(infoItem), AppResources.OK);
            });
        }

        // Online Status Page titles
        private string InfoTitle(INFO_ITEM infoItem)
        {
            string infoTitle;

            // Any value without a case, such as OVERALL_STATUS_REASON, gives an empty title.
            switch (infoItem)
            {
                case INFO_ITEM.AUTOSYNC:
                    infoTitle = AppResources.Autosync;
                    break;
                case INFO_ITEM.LAST_SUCCESSFUL_SYNC_STATUS:
                    infoTitle = AppResources.LastSuccessSyncStatus;
                    break;
                case INFO_ITEM.LAST_SUCCESSFUL_SYNC_TIME_SINCE:
                    infoTitle = AppResources.LastSuccessfulSyncTime;
                    break;
                case INFO_ITEM.NETWORK_STATUS:
                    infoTitle = AppResources.OnlineStatus_WiFiConnectionStatus;
                    break;
                case INFO_ITEM.OVERALL_STATUS:
                    infoTitle = AppResources.OverallStatus;
                    break;
                case INFO_ITEM.PENDING_CHANGES:
                    infoTitle = AppResources.PendingChanges;
                    break;
                case INFO_ITEM.SYNC_NOW:
                    infoTitle = AppResources.SyncNow;
                    break;
                case INFO_ITEM.WORK_OFFLINE:
                    infoTitle = AppResources.OnlineStatus_ForceWorkOffline;
                    break;
                default:
                    infoTitle = "";
                    break;
            }
            return infoTitle;
        }

        // "i" strings for Online Status Page
        private string InfoString(INFO_ITEM infoItem)
        {
            string infoTitle;

            // This uses the same cases as InfoTitle; an unmatched value gives an empty message.
            switch (infoItem)
            {
                case INFO_ITEM.AUTOSYNC:
                    infoTitle = AppResources.OnlineStatusInfo_Autosync;
                    break;
                case INFO_ITEM.LAST_SUCCESSFUL_SYNC_STATUS:
                    infoTitle = AppResources.OnlineStatusInfo_LastSuccessSyncStatus;
                    break;
                case INFO_ITEM.LAST_SUCCESSFUL_SYNC_TIME_SINCE:
                    infoTitle = AppResources.OnlineStatusInfo_LastSuccessSyncSince;
                    break;
                case INFO_ITEM.NETWORK_STATUS:
                    infoTitle = AppResources.OnlineStatusInfo_NetworkStatus;
                    break;
                case INFO_ITEM.OVERALL_STATUS:
                    infoTitle = AppResources.OnlineStatusInfo_OverallStatus;
                    break;
                case INFO_ITEM.PENDING_CHANGES:
                    infoTitle = AppResources.OnlineStatusInfo_PendingChanges;
                    break;
                case INFO_ITEM.SYNC_NOW:
                    infoTitle = AppResources.OnlineStatusInfo_SyncNow;
                    break;
                case INFO_ITEM.WORK_OFFLINE:
                    infoTitle = AppResources.OnlineStatusInfo_WorkOffline;
                    break;
                default:
                    infoTitle = "";
                    break;
            }
            return infoTitle;
        }

        /// <summary>
        /// The connectivity flag is ignored. The method broadcasts the status-changed message with
        /// OnlineManager as sender, so this page's subscription, and any other subscriber, repaints
        /// from current state.
        /// </summary>
        public void NetworkChangeDidOccur(bool hasConnectivity)
        {
            MessagingCenter.Send<OnlineManager>(OnlineManager.Instance, Setting.NOTIF_ONLINE_STATUS_CHANGED);
        }
    }
}
