using System;
using System.Collections.Generic;

namespace xpulsar
{
    /// <summary>
    /// One picklist option: its field values and the action run with them when it is chosen.
    /// </summary>
    public class PickListItem
    {
        public IDictionary<string, string> fields { get; set; }
        public Action<IDictionary<string, string>> selectionAction { get; set; }
    }
}
