/*
 * Describes one list filter for binding. It holds the field info, the chosen items as a string
 * dictionary, display labels, and a command to open the selection UI. FilterChanged passes that
 * dictionary along.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace xpulsar.ListViewPerformance
{
    public interface IFilterFieldInfoPresentationObject : IBindable
    {
        event EventHandler<IDictionary<string, string>> FilterChanged;

        ICommand ShowFilterSelectionCommand { get; }
        string SelectedFilterLabel { get; }
        bool HasFilterSelected { get; }
        FilterFieldInfo FilterFieldInfo { get; }
        IDictionary<string, string> SelectedFilterItems { get; set; }
        string SelectedFilterValue { get; }
        string AutomationId { get; }
    }
}
