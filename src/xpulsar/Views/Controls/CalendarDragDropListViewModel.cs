/*
 * A list-page view model for one object type; it only overrides shouldShowOnlyDefaultListView to
 * always return true and takes everything else from ObjectListPageViewModel.
 */
using Xamarin.Forms;
using Salesforce;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using Newtonsoft.Json.Linq;
using xpulsar.Util;
using System.Runtime.CompilerServices;

namespace xpulsar.Views.Controls
{
    public class CalendarDragDropListViewModel : ObjectListPageViewModel
    {
        public CalendarDragDropListViewModel(string objectType) : base(objectType)
        {}

        protected override bool shouldShowOnlyDefaultListView()
        {
            return true;
        }
    }
}
