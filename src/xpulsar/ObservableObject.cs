using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace xpulsar
{
    /// <summary>
    /// Base for bindable models: raises PropertyChanged for a named property, and SetProperty
    /// stores a new value and raises it only when the value differs.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
