using Android.Content;
using Xamarin.Forms;

using Xamarin.Forms.Platform.Android;


namespace xpulsar.Droid.Renderers
{
    /// <summary>
    /// Ensures that labels can span a practically unlimited number of lines.
    /// </summary>
    class LULongLabelRenderer : LabelRenderer
    {
        public LULongLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // Instead of removing the limit, it is set to a very large line count. Control is
            // assumed to be non-null after the base call.
            Control.SetMaxLines(1000000);
        }
    }
}
