using System;
using Android.App;
using Android.Runtime;

namespace xpulsar.Droid
{
    /// <summary>
    /// The app's Application object; Current is set in OnCreate, before any activity starts.
    /// </summary>
    [Application]
    public class MainApplication : Application
    {
        public static MainApplication Current { get; private set; }

        public MainApplication(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Current = this;
        }
    }
}
