/*
 * Reads device events between two dates and shows a chosen one; with no access modifier, the
 * interface is internal.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;

using xpulsar.Models;

#endregion

namespace xpulsar
{
    interface IDeviceEventService
    {
        Task<IReadOnlyList<EventModel>> EventsBetween(System.DateTime startDate, System.DateTime endDate);

        Task ShowDeviceEvent(EventModel ev);

    }
}
