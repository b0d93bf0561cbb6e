using Xamarin.Forms;
using xpulsar.OnlineStatus;
using xpulsar.Util;

namespace xpulsar.UIHelpers
{
    /// <summary>
    /// The home page's bottom toolbar: the bar HomePageExtension.CreateBottomToolbar builds, with
    /// the online status button it holds.
    /// </summary>
    public class HomePageBottomToolbar : ContentView
    {
        // The action button takes the fifth column of the toolbar grid.
        const int ActionButtonColumn = 4;

        readonly IHomePage _homePage;

        public OnlineStatusButton StatusButton { get; }

        public HomePageBottomToolbar(IHomePage homePage)
        {
            _homePage = homePage;
            Content = homePage.CreateBottomToolbar(out var statusButton);
            StatusButton = statusButton;
        }

        /// <summary>
        /// Adds the lightning action button once global actions exist, for example after a sync
        /// brought the first ones. A toolbar that already has the button is left as it is, and so
        /// is one where the settings hide the button.
        /// </summary>
        public async void AddLightningButtonIfGlobalActionsExist()
        {
            var grid = Content as Grid;
            if (grid == null || grid.ColumnDefinitions.Count > ActionButtonColumn)
            {
                return;
            }

            var globalActions = await SFSubUtilLocator.SubUtil.GetLightningActionList("Global", null, null);
            if (globalActions == null || globalActions.Count == 0)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // Checked again on the main thread, where a second call may already have added it.
                if (grid.ColumnDefinitions.Count > ActionButtonColumn)
                {
                    return;
                }
                var actionButton = _homePage.GetLightningActionButton();
                if (actionButton == null)
                {
                    return;
                }
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.Children.Add(actionButton, ActionButtonColumn, 0);
            });
        }
    }
}
