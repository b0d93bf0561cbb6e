/*
 * Exposes a public OnPropertyChanged. CallerMemberName fills in the calling member's name when no
 * name is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace xpulsar.ListViewPerformance
{
    public interface IBindable : INotifyPropertyChanged
    {
        void OnPropertyChanged([CallerMemberName] string propertyName = "");
    }
}
