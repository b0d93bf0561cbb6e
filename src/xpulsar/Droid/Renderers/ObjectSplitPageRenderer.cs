using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using xpulsar.Droid.Renderers;

[assembly: ExportRenderer(typeof(xpulsar.ObjectSplitPage), typeof(ObjectSplitPageRenderer))]
namespace xpulsar.Droid.Renderers
{
    /// <summary>
    /// Renders an ObjectSplitPage and hands itself to the page (RendererHack), so that the page
    /// can dispose of its renderer when the page itself is disposed.
    /// </summary>
    public class ObjectSplitPageRenderer : MasterDetailPageRenderer
    {
        public ObjectSplitPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            if (e.OldElement is ObjectSplitPage oldPage && oldPage.RendererHack == this)
            {
                oldPage.RendererHack = null;
            }

            if (e.NewElement is ObjectSplitPage newPage)
            {
                newPage.RendererHack = this;
            }
        }

        public void DisposeRenderer()
        {
            Dispose();
        }
    }
}
