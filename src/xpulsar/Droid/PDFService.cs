#pragma warning disable 0219

using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Print;
using Android.Webkit;
using Java.IO;
using System.IO;
using Xamarin.Forms;
using xpulsar.Util;
using Android.OS;
using Android.Graphics.Pdf;
using Android.Graphics;
using Android.Widget;

namespace xpulsar.Droid
{
	/// <summary>
	/// This service provides a mechanism to generate PDF files given some content.
	/// The content is expected to be provided via a platform-specific PageSource.
	/// Generation of the PDF through platform-provided services happens on the platform
	/// and the PDF will also be viewable outside of the app (not a secure PDF) and will
	/// be provided via IPulsarFileService.
	/// </summary>
	public class PDFService : IPDFService
	{
		// Print resolution in pixels per inch.
		private static PrintAttributes.Resolution resolution = new PrintAttributes.Resolution("PulsarPDFServiceResolution", "PulsarPDFServiceResolution", 72, 72);

		/// <summary>
		/// Create a PDF given a source for pages, a filename and a paper size.
		/// NOTE: currently assumes portrait orientation on letter-size paper, availability of enough memory for a PDF generated
		/// in memory and that generated PDFs will then be cached until next app install (upgrade).
		/// </summary>
		/// <param name="fileName">The name of the file to be generated: must include the '.pdf' extension.</param>
		/// <param name="papersize">The requested paper size ('a4' or 'letter'); letter size is currently always used.</param>
		/// <param name="pageSource">The source of pages available on this platform to be placed into the PDF.</param>
		/// <returns>The path of the generated PDF, or null if generation failed.</returns>
		public async Task<string> CreatePdf(string fileName, string papersize, IPrintPageSource pageSource)
		{
			IFileService fileSvc;
			string pdfFilePath;
			string filePath;

			fileSvc = DependencyService.Get<IFileService>();

			try
			{
				// get a stage folder for writing files temporarily (into "naught")
				IPulsarFolder folder = await fileSvc.GetStageFolder("pdfCache");

				//delete existing
				filePath = System.IO.Path.Combine(folder.path, fileName);
				// Any existing file with this name is replaced. A failed delete or create throws
				// and ends with a null result.
				var pdffile = new Java.IO.File(filePath);
				if (pdffile.Exists() && !pdffile.Delete())
					throw new Java.IO.FileNotFoundException("Could not overwrite existing file.");

				//create new
				if (!pdffile.CreateNewFile())
					throw new Java.IO.FileNotFoundException("Could not create new file.");

				ParcelFileDescriptor file = ParcelFileDescriptor.Open(pdffile, ParcelFileMode.ReadWrite);

				//draw
				var printAdapter = new PrintService.GenericPrintAdapter(MainActivity.ActivityContext, pageSource, fileName);

				// configure print adapter.
				// NOTE: new properties added in newer version can potentially be provisioned in
				// this configuration (for example: "WithDualTone")
				PrintAttributes attributes = new PrintAttributes.Builder()
					.SetColorMode(PrintColorMode.Color)
					.SetMediaSize(PrintAttributes.MediaSize.NaLetter)
					.SetResolution(resolution)
					.SetMinMargins(PrintAttributes.Margins.NoMargins)
					.Build();

				// "layout" and "write" required in advance of generating the pdf
				printAdapter.OnLayout(null, attributes, null, null, null); //Layout only takes printAttributes, other are optional and escapable
				// PageCount is valid only after OnLayout. The range is inclusive, so with 3 pages
				// it covers pages 0 to 2.
				printAdapter.OnWrite(new PageRange[]
					{ new PageRange(0, printAdapter.PageCount - 1) }, file, null, null); // OnWrite takes a page range and generates a pdf

				// The path is set only after OnWrite returns. Any exception leaves the result
				// null.
				pdfFilePath = filePath;
			}
			catch (Exception ex)
			{
				// Only the message is logged, not the stack trace.
				log.Debug("PDF Generation Failed: " + ex.Message);
				pdfFilePath = null;
			}

			return pdfFilePath;
		}

		// Implementation of a page source specifically for PDFs.
		private class PdfPageSource : IPDFPrintPageSource
		{
			private PdfRenderer _pdf;

			/// <summary>
			/// Wraps an open PdfRenderer and serves its pages as ImageViews.
			/// </summary>
			public PdfPageSource(PdfRenderer pdf)
			{
				if (pdf == null)
					throw new ArgumentException("PdfPageSource requires a valid Pdf to be loaded");

				_pdf = pdf;
			}

			public uint PageCount
			{
				get { return  (uint)_pdf.PageCount; }
			}

			/// <summary>
			/// Return a platform-specific image 'page', with the 'image' coming from
			/// an already-loaded PDF file at the supplied page number (a zero-based index).
			/// </summary>
			/// <param name="pageNum">Query width page index based on zero.</param>
			/// <param name="pageHeight">The desired page height (typically 72dpi * 11in == 792).</param>
			/// <param name="pageWidth">The desired paper width (typically 72dpi * 8.5in == 612).</param>
			public Task<object> GetPage(uint pageNum, uint pageHeight, uint pageWidth)
			{
				// pageNum is zero-based and must be below PageCount, or OpenPage throws.
				var page = _pdf.OpenPage((int)pageNum);
				// ARGB_8888 uses 4 bytes per pixel. A 612x792 page takes 612*792*4 = 1,938,816
				// bytes, about 1.9 MB.
				var bitmap = Bitmap.CreateBitmap((int)pageWidth, (int)pageHeight, Bitmap.Config.Argb8888);
				// With no clip or transform, the page is scaled to fill the whole bitmap, so the
				// requested width and height set the aspect ratio.
				page.Render(bitmap, null, null, PdfRenderMode.ForDisplay);
				page.Close();

				// Android ImageView is a specific representation of "image"
				var imageView = new ImageView(MainActivity.ActivityContext);
				// FitCenter keeps the bitmap's aspect ratio when the view's size differs from the
				// page.
				imageView.SetScaleType(ImageView.ScaleType.FitCenter);
				imageView.SetImageBitmap(bitmap);

				return Task.FromResult((object)imageView);
			}
		}

		public Task<IPDFPrintPageSource> LoadPDFSource(string filePath)
		{
			if (filePath == null)
				return null;

			var file = new Java.IO.File(filePath);
			// A missing file throws here, directly to the caller, and not through the returned
			// task.
			var descriptor = ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly);
			var pdfRenderer = new PdfRenderer(descriptor);

			if (pdfRenderer == null)
				return null;

			var pdfSource = new PdfPageSource(pdfRenderer);

			// The task completes at once because all work runs synchronously above.
			return Task.FromResult((IPDFPrintPageSource)pdfSource);
		}

		public Task ViewPDFFile(string filePath)
		{
			// Always throws, so callers must not rely on viewing a PDF from this service.
			throw new NotImplementedException("PDF view feature not yet implemented");
		}
	}
}
