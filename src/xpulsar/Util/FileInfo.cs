/*
 * Plain data holder for an id tag, field name, base64 text, a Xamarin.Forms image, a file name and
 * a description.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System.IO;

namespace xpulsar.Util
{
    public class FileInfo
    {
        public int    idTag;
        public string fieldname;
        public string base64;
        public Xamarin.Forms.Image image;
        public string filename;
        public string description;
    }
}
