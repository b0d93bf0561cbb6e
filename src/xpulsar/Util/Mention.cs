/*
 * Holds a user or group mention with a display name, a type and an object id; changing the
 * selection updates its cell background and raises a change notification for it.
 */
using System;
using xpulsar.Views;

using Xamarin.Forms;

namespace xpulsar.Util
{
    public class Mention : ObservableObject, IDisplayableItem
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string SObjectId { get; set; }

        private bool _isSelected = false;
        public string AtName
        {
            get
            {
                if (Name == null)
                {
                    return null;
                }
                return "@" + Name;
            }
        }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Setting the same value does nothing. A change sets a 0.6 gray or transparent
                // background and raises a notification only for CellBGColor.
                if (value == _isSelected)
                {
                    return;
                }

                _isSelected = value;
                this.CellBGColor = _isSelected ? Color.FromRgb(0.6, 0.6, 0.6) : Color.Transparent;
                this.OnPropertyChanged("CellBGColor");
            }
        }
        public Color CellBGColor { get; set; }

        public bool IsDataValid()
        {
            // Valid only when name, type and object id are all non-empty.
            return (!String.IsNullOrEmpty(Name) && !String.IsNullOrEmpty(Type) && !String.IsNullOrEmpty(SObjectId));
        }
    }
}
