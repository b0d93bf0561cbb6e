/*
 * Event data carrying the page orientation when the event fires.
 */
using System;
using Xamarin.Forms;

namespace xpulsar
{
    public class PageOrientationEventArgs : EventArgs
    {
        public OrientationEnum  CurrentOrientation { get; set; }
    }
}
