/*
 * Removes row dividers from the native list behind a LayoutTableView and gives the element a
 * delegate, ScrollToRow, that scrolls that list from shared code.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace xpulsar
{
	public class LayoutTableViewRenderer : TableViewRenderer
	{
		Android.Widget.ListView _listView;
		public LayoutTableViewRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
		{
			base.OnElementChanged(e);

			if (Control == null)
				return;

			if (e.OldElement == null)
			{
				_listView = Control;
				// Set only on first attach, on the native list that is kept for later scrolling.
				_listView.DividerHeight = -1;
			}

			if (e.NewElement != null)
				((LayoutTableView)e.NewElement).ScrollToRow = ScrollTableViewToRow;

		}

		void ScrollTableViewToRow(int row)
		{
			// Animates until the given row sits at the top of the list with no offset.
			_listView.SmoothScrollToPositionFromTop(row, 0);
		}
	}
}
