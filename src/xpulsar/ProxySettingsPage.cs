/*
 * A settings page for the HTTP proxy that sets its title from app resources and lays out an
 * auto-configuration checkbox beside its label. DrawLayout builds a one-row grid and appends it to
 * the base page's MainLayout, finishing synchronously.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using xpulsar;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;

namespace xpulsar
{
	// <ldr>
    public class ProxySettingsPage : LUContentPage
    {
		// <ctor>
        public ProxySettingsPage(bool showTopToolbar = true, bool showHomeButton = true) : base(showTopToolbar, showHomeButton)
        {
			Title = global::Resources.AppResources.HTTPProxySettings;
			UpdatePageTitle(Title);
        }
		// </ctor>

		protected override Task DrawLayout()
		{
			var autoConfCheckbox = new Checkbox(false, true);
			autoConfCheckbox.ParentDisposable = this;
			autoConfCheckbox.BorderWidth = 1;
			autoConfCheckbox.BorderColor = Setting.Instance.labelTextColor;
			// The handler is kept in a local so the same delegate can be unsubscribed later.
			CheckboxToggleHandler autoConfCheckbox_Toggled = async (sender, args) =>
			{
				await Task.FromResult(0);
			};
			autoConfCheckbox.CheckboxToggled += autoConfCheckbox_Toggled;
			// The registered action removes the subscription when the page's disposables run, so
			// the checkbox no longer holds a reference to the handler.
			this.AddDisposable(() => 
			{ 
				autoConfCheckbox.CheckboxToggled -= autoConfCheckbox_Toggled;
			});


			var tableGrid = new Grid()
			{
				Padding = 10,
				RowSpacing = 0,
				ColumnSpacing = 0
			};

			tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			// The first column is only as wide as the checkbox and the second takes the rest of
			// the width, so the label fills the remaining space.
			tableGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
			tableGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			tableGrid.Children.Add(autoConfCheckbox, 0, 0);

			LULabel autoConfLabel = new LULabel();
			autoConfLabel.VerticalOptions = LayoutOptions.Center;
			autoConfLabel.Text = global::Resources.AppResources.HTTPProxyUseAutoConfLabel;
			tableGrid.Children.Add(autoConfLabel, 1, 0);

			MainLayout.Children.Add(tableGrid);
			
            // All the work above is synchronous, so an already-completed task is returned.
            return Task.FromResult(0);
		}
    }
	// </ldr>
}
