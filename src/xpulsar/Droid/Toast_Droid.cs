/*
 * Shows Android toasts through a chained IToast API registered as a Xamarin.Forms dependency. The
 * length and the text live in instance fields and persist between calls.
 */
using Android.Content;
using Android.Widget;

using xpulsar.Droid;
using xpulsar.Droid.Shared;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.Toast_Droid))]
namespace xpulsar.Droid
{
    class Toast_Droid : IToast
    {
        private ToastLength format = ToastLength.Long;
        string text = "";

        public IToast ShortFormat()
        {
            format = ToastLength.Short;
            return this;
        }

        public IToast LongFormat()
        {
            format = ToastLength.Long;
            return this;
        }

        /// <summary>
        /// Each read builds a new Toast from the current text and format.
        /// </summary>
        private Toast toast
        {
            get
            {
                return Toast.MakeText(MainActivity.ActivityContext, text, format);
            }
        }

        public IToast MakeText(string body, string body2 = null, string heading = null)
        {
            // The format must be set before MakeText. With heading "A", body "B" and body2 "C",
            // Long gives "A\n\nB\nC" and Short gives "B".
            ToastLength form = format;
            // Clearing stops earlier text from being carried over.
            text = "";

            if (heading != null && form == ToastLength.Long) text += heading + "\n\n";

            text += body;

            if (body2 != null && form == ToastLength.Long) text += "\n" + body2;

            return this;
        }

        public void Show()
        {
            toast.Show();
        }
    }

}
