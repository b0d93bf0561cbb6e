/*
 * Listens for the frame's PDF and image requests while it is the renderer's element, moves those
 * subscriptions when the element changes and drops them on dispose. A PDF request passes this
 * renderer to the PDF service as the page source, and GetPage hands back this same view for every
 * page. An image request draws the view into a bitmap, encodes it as PNG and writes it to the
 * pdfCache staging folder. Both paths report the path, or null on failure, through
 * OnFileGenerated.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using xpulsar.CustomRenderedControls;
using xpulsar.Droid.Renderers;

[assembly: ExportRenderer(typeof(LUPrintFrame), typeof(LUPrintFrameRenderer))]
namespace xpulsar.Droid.Renderers
{
    /// <summary>
    /// Renders an LUPrintFrame and makes the files it asks for: a PDF laid out by the PDF service
    /// with this view as its page source, or a PNG of this view. The file's path, or null when it
    /// could not be made, goes back through the frame's OnFileGenerated.
    /// </summary>
    public class LUPrintFrameRenderer : VisualElementRenderer<LUPrintFrame>, IPrintPageSource
    {
        public LUPrintFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<LUPrintFrame> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                e.OldElement.PdfRequested -= PrintPdfContentsToFile;
                e.OldElement.ImageRequested -= PrintImageContentsToFile;
            }

            if (e.NewElement != null)
            {
                e.NewElement.PdfRequested += PrintPdfContentsToFile;
                e.NewElement.ImageRequested += PrintImageContentsToFile;
            }
        }

        private async void PrintPdfContentsToFile(object sender, PDFEventArgs args)
        {
            var filePath = await DependencyService.Get<IPDFService>().CreatePdf(args.FileName, null, this);
            Element?.OnFileGenerated(filePath);
        }

        private async void PrintImageContentsToFile(object sender, string fileName)
        {
            string filePath = null;
            try
            {
                // Width and Height are the view's current pixel size; a view that has not been
                // laid out has zero size, and the bitmap creation then throws into the catch
                // below.
                var bitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
                Draw(new Canvas(bitmap));
                using (var stream = new MemoryStream())
                {
                    // PNG is lossless, so the quality value of 100 does not change the output.
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    var fileService = DependencyService.Get<IFileService>();
                    var file = await fileService.WriteStageFile(fileName, stream.ToArray(), "pdfCache");
                    // A null-file result from the file service counts as failure and gives a null
                    // path.
                    filePath = fileService.isNullFile(file) ? null : file.path;
                }
            }
            catch (Exception ex)
            {
                log.Error($"LUPrintFrameRenderer: image not created ({ex.Message})");
            }
            // Reached after both success and failure, so the frame gets an answer either way.
            Element?.OnFileGenerated(filePath);
        }

        public Task<object> GetPage(uint pageNum, uint pageHeight, uint pageWidth)
        {
            // Page number and page size are ignored; every page is this view.
            Android.Views.View pageView = this;
            return Task.FromResult<object>(pageView);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PdfRequested -= PrintPdfContentsToFile;
                Element.ImageRequested -= PrintImageContentsToFile;
            }
            base.Dispose(disposing);
        }
    }
}
