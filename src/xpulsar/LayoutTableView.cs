/*
 * TableView subclass adding two public delegate fields for other code to assign.
 */
using System;
using Garnovia;
using Xamarin.Forms;

namespace xpulsar
{
	public class LayoutTableView : TableView
	{
		public Action<int> ScrollToRow;
        public Action TableViewDidLoad;
       
		public LayoutTableView()
		{
		}
	}
}
