/*
 * Declares PDF contracts: load a PDF as a printable page source that also reports its page count,
 * view a file, and create a PDF from any IPrintPageSource.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace xpulsar
{
	public interface IPDFService {
		Task<IPDFPrintPageSource> LoadPDFSource(string filePath);
		Task ViewPDFFile (string filePath);
		Task<string> CreatePdf (string fileName, string papersize, IPrintPageSource pageSource);
	}

	public interface IPDFPrintPageSource : IPrintPageSource {
		uint PageCount { get; }
	}
}
