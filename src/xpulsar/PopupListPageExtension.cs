using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Util;
using xpulsar.Views.Controls;

namespace xpulsar
{
	public static class PopupListPageExtension
	{
		/// <summary>
		/// Shows the pop up based on a page.
		/// </summary>
		/// <param name="thisPopupListPage">This popup list page.</param>
		/// <param name="page">The page to shift to a pop up.</param>
		public static async Task ShowPopUp(this IPopupList thisPopupListPage, LUContentPage page, bool useReferenceSizing = false, bool isModal = false)
		{

			// The page is rendered before its AbLayout is handed to the popup list.
			await page.RenderPage();

			page.RemoveSyncProgressView();

			// Sizing comes from the Detail page when the parent is a MasterDetailPage.
			GetParentDimensionsThatMakeSense(thisPopupListPage, out var parentW, out var parentH);
			thisPopupListPage.PopupList.Show(page.AbLayout, parentW, parentH);

			if (page != null)
			{
				((LUDisposable)thisPopupListPage).AddDisposable(page);
			}
        }

		/// <summary>
		/// Shows the modal pop up - the background is screened off and the default behavior is to not allow the 
		/// dismiss on tap
		/// </summary>
		/// <param name="thisPopupListPage">This popup list page.</param>
		/// <param name="popupView">The view to show as the popup.</param>
		/// <param name="allowTapAwayToDismiss">If set to false the default behavior, then the background is 
		/// screened and the only way to dismiss is for a dismissal action to be called from the view</param>
		public static Task ShowModalPopup(this IPopupList thisPopupListPage, Xamarin.Forms.View popupView, bool useReferenceSizing = false, bool allowTapAwayToDismiss = false)
		{
			// Content that is not a ScrollView is wrapped in one, so tall popups can scroll.
			if (!(popupView is ScrollView))
			{
				popupView = new ScrollView {Content = popupView, AutomationId = "Popup_ScrollView_Default"};
            }

			// On phones a padding- and margin-free ContentView is added around the scroll view.
			if (Device.Idiom == TargetIdiom.Phone)
			{
				popupView = new ContentView {Padding = 0, Margin = 0, Content = popupView};
			}

			// Passes true when tap-away dismissal is not allowed. Nothing is shown if there is no
			// background.
			thisPopupListPage.PopupBackground?.Show(!allowTapAwayToDismiss);

            GetParentDimensionsThatMakeSense(thisPopupListPage, out var parentW, out var parentH);
			thisPopupListPage.PopupList.Show(popupView, parentW, parentH);

			// Completes at once; it does not wait for the popup to be dismissed.
			return Task.FromResult(0);
        }

		/// <summary>
		/// Instantly hides any popup currently shown without animation.
		/// </summary>
		/// <param name="thisPopupListPage">This popup list page.</param>
		public static void HidePopup(this IPopupList thisPopupListPage)
		{
            // Does nothing when no popup is active.
            if (thisPopupListPage.PopupList.IsPopupActive)
            {
	            thisPopupListPage.PopupBackground?.Hide();
                thisPopupListPage.PopupList.Hide(PopupLayout.PopupType.none, false);
            }
		}

		/// <summary>
		/// A size of zero or less means the page has not been laid out yet (Forms reports -1). The
		/// screen size is used then, e.g. width -1 becomes App.ScreenWidth.
		/// </summary>
		private static void GetParentDimensionsThatMakeSense(this IPopupList thisPopupListPage, out double parentW, out double parentH)
		{
			Page referenceSizeParent;

			if (thisPopupListPage.Parent is MasterDetailPage)
			{
				var parentPage = thisPopupListPage.Parent as MasterDetailPage;
				referenceSizeParent = parentPage.Detail;
			}
			else
			{
				referenceSizeParent = thisPopupListPage as Page;
            }

			parentW = referenceSizeParent.Width;
			if (parentW <= 0)
			{
				parentW = App.ScreenWidth;
			}
			parentH = referenceSizeParent.Height;
			if (parentH <= 0)
			{
				parentH = App.ScreenHeight;
            }
        }
	}
}
