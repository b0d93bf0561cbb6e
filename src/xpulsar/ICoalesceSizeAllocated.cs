/*
 * Holds a page's latest size, request and timer flags and a lock object, plus whether width or
 * height changes count, for one coalesced size-allocation call.
 */
#region Using Directives

using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;

#endregion

namespace xpulsar
{
    public interface ICoalesceSizeAllocated
    {
        Size PageSize { set; get; }
        bool SizeChangeRequested { set; get; }
        bool SizeChangeTimerActive { set; get; }
        object SizeLock { set; get; }
        bool TriggerActionOnWidthChanged { get; }
        bool TriggerActionOnHeightChanged { get; }

        Task OnSizeAllocatedCoalesced(int width, int height);
    }
}
