/*
 * Declares printing contracts. The print service takes an IPrintPageSource that returns pages by
 * number and size. Three internal interfaces raise events that request printing, PDF output or
 * image output.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace xpulsar
{
	public interface IPrintService {

		/// <summary>
		/// startPage and pageCount both default to 0 when a caller omits them.
		/// </summary>
		Task PrintPages (IPrintPageSource pageSource, string pagesize, string jobName, uint startPage = 0, uint pageCount = 0);
	}

	public interface IPrintPageSource {
		Task<object> GetPage (uint pageNum, uint pageHeight, uint pageWidth);
	}

	internal interface IPrintableContent {
		event EventHandler PrintRequested;
	}

	internal interface IPdfGenerator {
		event EventHandler<PDFEventArgs> PdfRequested;
	}

	internal interface IImageGenerator {
		event EventHandler<string> ImageRequested;
	}
}
