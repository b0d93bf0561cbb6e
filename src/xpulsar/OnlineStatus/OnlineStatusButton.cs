/*
 * Shows the online status as a small round button. Its colour comes from the computed status, and
 * its text comes from the status and the count of unpushed changes. A refresh runs on a background
 * task: it counts the unpushed changes, pushes that count into OnlineManager, computes the status
 * and then updates the visuals on the main thread. Refreshes happen once at construction, on every
 * NOTIF_ONLINE_STATUS_CHANGED message and on network changes, which send that same message.
 * Clicking pushes the status page. The disposal hook removes the handler and the registrations
 * added in the constructor.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using xpulsar.Util;
using LUNavigation = xpulsar.Navigation.LUNavigation;
 
using Garnovia;

namespace xpulsar.OnlineStatus
{
    public class OnlineStatusButton : LUButton, ILockout, INetworkListener
    {
        /// <summary>
        /// Starts at UInt32.MaxValue, which CalcText shows as "?" until a count succeeds.
        /// </summary>
        private uint _numberOfUnpushedChanges;


        public OnlineStatusButton() {

            this.MinimumWidthRequest = 30;  
            this.WidthRequest = 30;
            this.MinimumHeightRequest = 30;
            this.HeightRequest = 30; 

            // Half of the 30-unit width and height, which makes the button round.
            this.CornerRadius = 15;
            
            this.TextColor = Xamarin.Forms.Color.White;
            
            this.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;  
            this.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start; 
            
            this.BorderColor = Xamarin.Forms.Color.White; 
            this.BorderWidth = 2;

            this.Padding = new Xamarin.Forms.Thickness(0);
            this.AutomationId = "Button_OnlineStatus"; 

            Clicked += OnlineStatusButton_Clicked;
            
            this._numberOfUnpushedChanges = UInt32.MaxValue;  //this is the "not refreshed yet" value, do not use elsewhere
            // Returns at once, because the work runs on a background task.
            this.refresh();

            NetworkUtil.AddNetworkListener(this);


            // Any message of this kind from an OnlineManager triggers a full refresh, including a
            // recount.
            MessagingCenter.Subscribe<OnlineManager>(this, Setting.NOTIF_ONLINE_STATUS_CHANGED, (sender) => {
                this.refresh();
            }, null);// arg2 is "source"
        }

        public async void OnlineStatusButton_Clicked(object sender, EventArgs e) {
            var onlineStatusPage = new OnlineStatusPage();
            
            await LUNavigation.PushAsync(onlineStatusPage);
        }

        protected override void OnLUDisposableHooked(LUDisposable parentDisposable) {
            // Undoes the click handler and the two registrations made in the constructor, so the
            // button gets no more refresh triggers after the parent is disposed.
            parentDisposable.AddDisposable(() => {            
                Clicked -= OnlineStatusButton_Clicked;  
                NetworkUtil.RemoveNetworkListener(this);
                MessagingCenter.Unsubscribe<OnlineManager>(this, Setting.NOTIF_ONLINE_STATUS_CHANGED);  
            });
        }

        private ISalesforceSubsystem SfSub() {
            return App.currentSession.SfSub; 
        }


        /// <summary>
        /// Overlapping calls can run at once. Each call writes the shared count and queues its own
        /// UI update, so the last one to reach the main thread wins.
        /// </summary>
        public  void refresh() {
            Task.Run(() => {
                ErrorContainer ec = new ErrorContainer();
                DbResult_t result = DbResult_t.DB_RESULT_ERROR;
                uint nui = 0;

                // When the subsystem is missing, result stays DB_RESULT_ERROR and the previous
                // count is kept.
                if (SfSub() != null) {
                    result = (DbResult_t)SfSub().calcNumUnpushedChanges(ec, ref nui);
                }
                if (result == DbResult_t.DB_RESULT_OK) {
                    _numberOfUnpushedChanges = nui;
                } else {
                    log.Warn(string.Format("calcNumUnpushedChanges failed ({0}), but ignoring...", result));
                }


                // The kept count is pushed even if it is the sentinel. CalcOnlineStatus then sees
                // UInt32.MaxValue as above zero and reports OFFLINE unless unpushed changes are
                // allowed.
                OnlineManager.Instance.NumUnpushedChanges = this._numberOfUnpushedChanges;

                var status = OnlineManager.Instance.CalcOnlineStatus();
                
                string buttonText = CalcText(status, _numberOfUnpushedChanges);

                Device.BeginInvokeOnMainThread(() => {    //UI update must be on main thread   
                    this.BackgroundColor = CalcColor(status);
                    // Font size 15 applies only to "!". All other text, including digits, "?" and
                    // "+", uses size 11.
                    this.FontSize = (buttonText == "!") ? 15: 11;
                    this.FontFamily = Setting.Instance.FontFamilyBold;
						
                    this.Text = buttonText; 
                });
                
            });
        }
        
        /// <summary>
        /// Any unexpected value is logged and shown in the same orange as LAST_SYNC_UNSUCCESSFUL.
        /// </summary>
        public static Xamarin.Forms.Color CalcColor(ONLINE_STATUS onlineStatus) {
            switch(onlineStatus) {
                case ONLINE_STATUS.ONLINE:                     
                	return Xamarin.Forms.Color.Green;
                case ONLINE_STATUS.OFFLINE:
                    return Xamarin.Forms.Color.Gray;
                case ONLINE_STATUS.LAST_SYNC_UNSUCCESSFUL: 
                    return Setting.Instance.pulsarOrange; 
                default:
                    log.Warn(string.Format("status has an unexpected value ({0}), forcing to amber", onlineStatus));
                    return Setting.Instance.pulsarOrange;
            }
        }
        
        /// <summary>
        /// Tests run in order. A failed last sync gives "!" whatever the count. Otherwise the
        /// sentinel gives "?", which has to be checked before the size test because it is above 99.
        /// Then 100 gives "+", 0 gives an empty string and 42 gives "42".
        /// </summary>
        public static string CalcText(ONLINE_STATUS onlineStatus, uint numUnpushedChanges) {
            string buttonText; // B-49201  we don't want sync status in the button, it doesn't quite accurately refelct enabled

            if (onlineStatus == ONLINE_STATUS.LAST_SYNC_UNSUCCESSFUL) { 
                buttonText = "!";  
            }
            else if (numUnpushedChanges == UInt32.MaxValue) {  //UINT32_MAX is the "not refreshed yet" value
                buttonText = "?";  
            }
            else if (numUnpushedChanges > 99) {
                buttonText = "+";
            }
            else if (numUnpushedChanges == 0) {
                buttonText = "";  // this is cleaner looking, no text when unnecessary 
            }
            else {
                buttonText = string.Format("{0}", numUnpushedChanges);
            }
            return buttonText;
        }

        /// <summary>
        /// Maps each status to its localized label and any other value to the Unknown resource.
        /// </summary>
        public static string CalcLabelText(ONLINE_STATUS onlineStatus) {
            string labelText;
            switch(onlineStatus) {
                case ONLINE_STATUS.ONLINE:                     
                	labelText = global::Resources.AppResources.WorkingOnline;
                	break;
                case ONLINE_STATUS.OFFLINE:
                    labelText = global::Resources.AppResources.WorkingOffline;
                    break; 
                case ONLINE_STATUS.LAST_SYNC_UNSUCCESSFUL: 
                    labelText = global::Resources.AppResources.LastSyncIncomplete; 
                    break;                
                default:
                    labelText = global::Resources.AppResources.Unknown;
                    break;
            }
            return labelText;
        }

        public void NetworkChangeDidOccur(bool hasConnectivity) {  // not worth modifying the number (which would require invoking "changes pending" subsystem, as the other notification mechanism does), but this alone may be useful, from B-47363
            // Every subscriber refreshes, this button included, and that refresh does recount the
            // unpushed changes.
            MessagingCenter.Send(OnlineManager.Instance, Setting.NOTIF_ONLINE_STATUS_CHANGED); 
        }
    }
}
