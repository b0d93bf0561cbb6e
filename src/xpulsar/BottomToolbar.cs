/*
 * A horizontal bar pinned to the bottom that is 44 units tall while it has children and 0 when
 * empty. Each child added or removed re-runs the expander check and then the height update. When
 * AutomaticallyAddExpander is set, an invisible FillAndExpand box goes in at index 0 and pushes
 * the real items to the right end.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.OnlineStatus;
using xpulsar.UIHelpers;
using xpulsar.Util;
using System.Collections.Generic;
using Garnovia;

namespace xpulsar
{
	public class BottomToolbar : StackLayout
	{
		Xamarin.Forms.BoxView _expander;

		public static readonly BindableProperty AutomaticallyAddExpanderProperty =
			BindableProperty.Create("AutomaticallyAddExpander", typeof(bool), typeof(BottomToolbar), null, BindingMode.TwoWay);

		public bool AutomaticallyAddExpander {
			get { return (bool)GetValue(AutomaticallyAddExpanderProperty); }
			set { SetValue(AutomaticallyAddExpanderProperty, value); }
		}

		public BottomToolbar()
		{
			Orientation = StackOrientation.Horizontal;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.End;
			Spacing = 0;
			Padding = new Thickness(10, 0);
			BackgroundColor = PulsarStyle.BottomToolbarBackgroundColor;

			SetHeight();
		}

		void SetHeight()
		{
			HeightRequest = (Children.Any() ? 44 : 0);
		}

		async void EnsureExpanderNeeded()
		{
			try {
				if (AutomaticallyAddExpander) {
					// Inserting the expander re-enters this method through OnChildAdded, and this
					// early return ends that recursion.
					if (_expander != null && Children.Contains(_expander)) {
						return;
					}

					if (Children.Any()) {
						Children.Insert(0, _expander ?? (_expander = new Xamarin.Forms.BoxView() { HorizontalOptions = LayoutOptions.FillAndExpand, Opacity = 0 }));
					} else {
						Children.Remove(_expander);
					}
				}
			} catch (InvalidOperationException) {
				await Task.Delay(100);
				EnsureExpanderNeeded();
			}
		}

		protected override void OnChildAdded(Element child)
		{
			base.OnChildAdded(child);
			EnsureExpanderNeeded();
			SetHeight();
		}

		protected override void OnChildRemoved(Element child)
		{
			base.OnChildRemoved(child);
			EnsureExpanderNeeded();
			SetHeight();
		}

		public static View GetOnlineStatusButton(LUDisposable parent)
		{
			var showOnlineStatusButtonOverride = false;
			var check = Setting.Instance.GetBoolSetting(Setting.kPulsarSettingShowOnlineStatusButton, ref showOnlineStatusButtonOverride);

			var onlineStatus = new ContentView {
				Padding = new Xamarin.Forms.Thickness(10, 0, 0, 0),
				HorizontalOptions = LayoutOptions.Start,
			};

			// The button is added only when the setting call reports success and the stored value
			// is true. Otherwise the padded ContentView comes back empty, so callers always get a
			// view.
			if (check & showOnlineStatusButtonOverride) {
				var onlineStatusButton = new OnlineStatusButton() {
					ParentDisposable = parent,
				};
				onlineStatus.Content = onlineStatusButton;
			}

			return onlineStatus;
		}
	}
}
