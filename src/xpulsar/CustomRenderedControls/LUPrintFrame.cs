/*
 * A white, centred frame that turns PDF, image and print requests into events for some other code
 * to handle. A Generate call stores its callback, raises the matching event, and the handler later
 * reports the output path through OnFileGenerated, which hands it to the stored callback.
 */
using System;
using Xamarin.Forms;

namespace xpulsar.CustomRenderedControls
{
    public class LUPrintFrame : Frame, IPrintableContent
    {
		/// <summary>
		/// Only one callback is kept, so a second Generate call made before the file arrives
		/// replaces the first caller's callback.
		/// </summary>
		Action<string> OutputAction;

		public LUPrintFrame()
        {
            WidthRequest = 612;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = Color.White;
        }

		public void OnFileGenerated(string filePath)
		{
			OutputAction?.Invoke(filePath);
		}

		public event EventHandler PrintRequested;
		public event EventHandler<PDFEventArgs> PdfRequested;
		public event EventHandler<string> ImageRequested;

		/// <summary>
		/// The file name travels in PDFEventArgs; if no one subscribes, nothing is raised and the
		/// callback is never called.
		/// </summary>
		public void GeneratePDF(string filename, Action<string> pdfCallback)
		{
			this.OutputAction = pdfCallback;
			PDFEventArgs e = new PDFEventArgs()
			{
				FileName = filename
			};
			PdfRequested?.Invoke(this, e);
		}

		public void GenerateImage(string filename, Action<string> imageCallback)
		{
			this.OutputAction = imageCallback;
			ImageRequested(this, filename);
		}

		public void Print()
		{
			PrintRequested(this, EventArgs.Empty);
		}
    }
}
