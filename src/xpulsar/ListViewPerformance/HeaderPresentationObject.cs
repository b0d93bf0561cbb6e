/*
 * Holds one sortable column header whose displayed title gets ASC or DESC appended while the
 * header is selected.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace xpulsar.ListViewPerformance
{
    public class HeaderPresentationObject : Bindable, IHeaderPresentationObject
    {
        public string Id { get; }

        private bool _selected;
        private SortDirection _direction;

        private readonly string _title;

        public HeaderPresentationObject(string id, string title)
        {
            Id = id;
            _title = title;
        }

        public string Title
        {
            get
            {
                if (!Selected) return _title;
                return _title + " " + (Direction == SortDirection.Ascending ? "ASC" : "DESC");
            }
        }

        public SortDirection Direction
        {
            get { return _direction; }
            set { SetProperty(ref _direction, value); }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                // Every assignment, true or false, flips the direction, so two selections in a row
                // reverse the sort twice. Title is raised afterwards because its text depends on
                // both the flag and the direction.
                Direction = Direction == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
                OnPropertyChanged(nameof(Title));
            }
        }
    }
}
