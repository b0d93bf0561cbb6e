/*
 * Makes a PDF from HTML in three waits. ToPdfAsync loads the HTML into a new WebView and waits for
 * PageLoadedClient to report the page finished. It then asks the WebView's print adapter to lay
 * the page out on _mediaSize, and the layout callback starts the write into a descriptor opened on
 * the target file. LayoutCallback and WriteCallback turn every outcome into a single string on one
 * shared completion source, where null means success, and ToPdfAsync awaits that before finishing
 * the adapter. The descriptor is closed on every path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Print;
using Android.Webkit;
using Xamarin.Forms;

namespace xpulsar.Droid.Shared
{
    /// <summary>
    /// Turns HTML into a PDF file: the HTML is loaded into an off-screen WebView, whose print
    /// adapter then lays it out on the chosen paper and writes the pages to a file in the
    /// "pdfCache" staging folder. Must be used on the main thread.
    /// </summary>
    public class WebToPdfService
    {
        /// <summary>
        /// Uses the default paper from AndroidPaperSize until SetPrintOptions changes it.
        /// </summary>
        PrintAttributes.MediaSize _mediaSize = AndroidPaperSize.GetPaperSize();

        /// <summary>
        /// WebView print adapters exist from Android 5.0 (API 21) on.
        /// </summary>
        public bool IsAvailable => Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop;

        /// <summary>
        /// Reads the paper size ("papersize": "a4", "letter" or "legal") from the print options;
        /// any other value gives the region's default paper.
        /// </summary>
        public void SetPrintOptions(Dictionary<string, object> printOptions)
        {
            object paperSize = null;
            // With no options or no papersize key, paperSize stays null, which GetPaperSize treats
            // as the default paper.
            printOptions?.TryGetValue("papersize", out paperSize);
            _mediaSize = AndroidPaperSize.GetPaperSize(paperSize as string);
        }

        /// <summary>
        /// The result holds the PDF file's path, or, when IsError is set, what went wrong.
        /// </summary>
        public async Task<ToFileResult> ToPdfAsync(string html, string baseUrl, string fileName)
        {
            ParcelFileDescriptor descriptor = null;
            try
            {
                IPulsarFolder folder = await DependencyService.Get<IFileService>().GetStageFolder("pdfCache");
                string filePath = System.IO.Path.Combine(folder.path, fileName);

                var pdfFile = new Java.IO.File(filePath);
                // An existing file of the same name must go first; if the delete fails, the method
                // returns here before any WebView work starts.
                if (pdfFile.Exists() && !pdfFile.Delete())
                {
                    return new ToFileResult(true, "Could not overwrite existing file " + filePath);
                }

                // A new WebView on every call, so calls never share page state.
                var webView = new Android.Webkit.WebView(Android.App.Application.Context);
                var pageLoaded = new TaskCompletionSource<bool>();
                webView.SetWebViewClient(new PageLoadedClient(pageLoaded));
                webView.LoadDataWithBaseURL(baseUrl, html, "text/html", "UTF-8", null);
                // Waits for OnPageFinished so that the adapter prints the loaded page.
                await pageLoaded.Task;

                PrintDocumentAdapter adapter = webView.CreatePrintDocumentAdapter(fileName);
                // Lays out at 300 dpi with no minimum margins on the chosen paper.
                PrintAttributes attributes = new PrintAttributes.Builder()
                    .SetMediaSize(_mediaSize)
                    .SetResolution(new PrintAttributes.Resolution("pdf", "pdf", 300, 300))
                    .SetMinMargins(PrintAttributes.Margins.NoMargins)
                    .Build();

                // Truncate clears any leftover bytes; the descriptor stays open until the finally
                // block.
                descriptor = ParcelFileDescriptor.Open(pdfFile, ParcelFileMode.ReadWrite | ParcelFileMode.Create | ParcelFileMode.Truncate);

                // Null when the pages are written, else the reason they were not.
                var written = new TaskCompletionSource<string>();
                var writeCallback = new WriteCallback(written);
                // A successful layout goes straight into OnWrite for all pages, and a failed
                // layout completes written with its reason, so one await covers both steps.
                var layoutCallback = new LayoutCallback(
                    () => adapter.OnWrite(new[] { PageRange.AllPages }, descriptor, new CancellationSignal(), writeCallback),
                    (error) => written.TrySetResult(error));

                // The calls follow the adapter's order: start, layout, write (triggered from the
                // layout callback), finish.
                adapter.OnStart();
                adapter.OnLayout(null, attributes, new CancellationSignal(), layoutCallback, new Bundle());
                // Null means the pages were written; any other string is the failure or cancel
                // reason.
                string writeError = await written.Task;
                adapter.OnFinish();

                if (writeError != null)
                {
                    log.Error($"WebToPdfService: {fileName} : {writeError}");
                    return new ToFileResult(true, writeError);
                }

                return new ToFileResult(false, filePath);
            }
            catch (Exception ex)
            {
                log.Error($"WebToPdfService: {fileName} : {ex}");
                return new ToFileResult(true, ex.Message);
            }
            finally
            {
                // Runs after success, failure and exceptions alike.
                descriptor?.Close();
            }
        }

        class PageLoadedClient : WebViewClient
        {
            readonly TaskCompletionSource<bool> _pageLoaded;

            public PageLoadedClient(TaskCompletionSource<bool> pageLoaded)
            {
                _pageLoaded = pageLoaded;
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // TrySetResult ignores later calls, so a second OnPageFinished has no effect.
                _pageLoaded.TrySetResult(true);
            }
        }

        class LayoutCallback : PrintDocumentAdapter.LayoutResultCallback
        {
            readonly Action _onFinished;
            readonly Action<string> _onFailed;

            public LayoutCallback(Action onFinished, Action<string> onFailed)
            {
                _onFinished = onFinished;
                _onFailed = onFailed;
            }

            public override void OnLayoutFinished(PrintDocumentInfo info, bool changed)
            {
                _onFinished();
            }

            public override void OnLayoutFailed(string error)
            {
                // A null error still counts as a failure and is given fixed text.
                _onFailed(error ?? "layout failed");
            }

            public override void OnLayoutCancelled()
            {
                _onFailed("layout cancelled");
            }
        }

        class WriteCallback : PrintDocumentAdapter.WriteResultCallback
        {
            readonly TaskCompletionSource<string> _written;

            public WriteCallback(TaskCompletionSource<string> written)
            {
                _written = written;
            }

            public override void OnWriteFinished(PageRange[] pages)
            {
                // Null tells ToPdfAsync that the write succeeded.
                _written.TrySetResult(null);
            }

            public override void OnWriteFailed(string error)
            {
                _written.TrySetResult(error ?? "write failed");
            }

            public override void OnWriteCancelled()
            {
                _written.TrySetResult("write cancelled");
            }
        }
    }
}
