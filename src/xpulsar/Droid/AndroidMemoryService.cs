/*
 * Supplies memory information to shared code through the Xamarin.Forms dependency service, handing
 * the lookup to MemoryHelper with the application context that MainActivity holds.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Print;
using Java.IO;
using Xamarin.Forms;
using xpulsar.Droid;
using Android.Graphics.Pdf;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Android.Widget;

[assembly: Dependency(typeof(AndroidMemoryService))]
namespace xpulsar.Droid
{
    public class AndroidMemoryService : IMemoryService
    {
        public AndroidMemoryService()
        {
        }

        public MemoryInfo GetInfo()
        {
            return MemoryHelper.GetMemoryInfo(MainActivity.AppContext);
        }
    }
}
