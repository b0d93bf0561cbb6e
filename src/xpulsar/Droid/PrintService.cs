using System;
using System.IO;
using System.Threading.Tasks;

using Android.Print;
using Android.Content;
using Android.OS;
using Android.Print.Pdf;
using Android.Runtime;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Pdf;

using Java.IO;

using xpulsar.Droid.Shared;

namespace xpulsar.Droid
{
    /// <summary>
    /// Android specific implementation of the print service.
    /// </summary>
    /// 
    class PrintService : IPrintService, IDisposable
    {

        /// <summary>
        /// Looked up once in the constructor from MainActivity.ActivityContext, so that context
        /// must be set before a PrintService is created.
        /// </summary>
        Android.Print.PrintManager PrintMgr;
        
        Android.Print.PrintDocumentAdapter Adapter = null;

        public PrintJob CurrentJob { get; private set; }

        /// <summary>
        /// The adapter is optional. If none is given, the first PrintPages call builds a
        /// GenericPrintAdapter from its page source. That adapter is then kept and reused for every
        /// later job until disposal.
        /// </summary>
        public PrintService(PrintDocumentAdapter adapter = null)
        {
            if (adapter != null)
            {
                Adapter = adapter;
            }

            CurrentJob = null;

            RegisterForPrinting();

        }

        private void RegisterForPrinting()
        {
            PrintMgr =MainActivity.ActivityContext.GetSystemService(Context.PrintService) as Android.Print.PrintManager;
        }

        private void UnregisterForPrinting()
        {
            // Both the adapter and the manager are set to null after disposal, so running this
            // again does nothing.
            Adapter?.Dispose();
            Adapter = null;

            PrintMgr?.Dispose();
            PrintMgr = null;
        }

        /// <summary>
        /// Returns an already completed task and does not wait for the printout. The result arrives
        /// as the MessagingCenter message "PrintService_FINISHED:" plus the job name. jobName must
        /// not be null because the wrapper rejects it. Once an adapter exists, pageSource is
        /// ignored.
        /// </summary>
        public Task PrintPages(IPrintPageSource pageSource, string jobName, 
                               string pagesize, uint startPage=0, uint pageCount=1)
        {
            if (Adapter == null)
            {
                if (pageSource != null)
                {
                    Adapter = new GenericPrintAdapter(MainActivity.ActivityContext, pageSource, jobName);
                }
                else
                {
                    log.Error("PrintService: No PrintDocumentAdapter registered for job " + jobName);
                    return Task.CompletedTask;
                }
            }

            // A new wrapper is made for each job so that its OnFinish can report the outcome of
            // this job name.
            PulsarPrintDocumentAdapterWrapper pdaWrapper = new PulsarPrintDocumentAdapterWrapper(this, Adapter, jobName);

            // Replaced on every call. The wrapper reads this property in OnFinish to poll the
            // job's state.
            CurrentJob = PrintMgr.Print(jobName, pdaWrapper, null);

            return Task.CompletedTask;
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects).
                    UnregisterForPrinting();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion



        /// <summary>
        /// Observes messages from the Android print system and re-routes 
        /// messages to our own message system.
        /// </summary>
        public class PulsarPrintDocumentAdapterWrapper : PrintDocumentAdapter, IMessageObserver
        {
            private string _pdfFilePath;

            PrintService _owningService = null;
            PrintDocumentAdapter _adapter = null;
            string _jobname = null;

            /// <summary>
            /// All three arguments are required. A null argument throws ArgumentNullException.
            /// </summary>
            public PulsarPrintDocumentAdapterWrapper(PrintService owningService, PrintDocumentAdapter adapter, string jobName)
            {
                _owningService = owningService ?? throw new ArgumentNullException();
                _adapter = adapter ?? throw new ArgumentNullException();
                _jobname = jobName ?? throw new ArgumentNullException();
            }


            public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras)
            {
                _adapter.OnLayout(oldAttributes, newAttributes, cancellationSignal, callback, extras);
            }

            public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback)
            {
                _adapter.OnWrite(pages, destination, cancellationSignal, callback);
            }

            public override void OnFinish()
            {
                // The inner adapter finishes before status polling starts.
                _adapter.OnFinish();

                // Sent with the owning service as sender. The argument is a file path, or null
                // when there is no job or when the job was cancelled or failed.
                Action<string> finishPrinting = (fileName) => {

                    // Lets the subscribers know that the print job has finished, along with the file that it will have created.
                    string MESSAGE_FINISHED = "PrintService_FINISHED:" + _jobname;
                    Xamarin.Forms.MessagingCenter.Send(_owningService, MESSAGE_FINISHED, fileName);
                };

                PrintJob job = _owningService?.CurrentJob;
                // With no job to watch, finish is reported at once with a null file.
                if (job == null)
                {
                    finishPrinting.Invoke(null);
                }
                else
                {
                    // Poll the print job status until it completes, fails or times out.
                    System.Threading.CancellationTokenSource cancellationTokenSource = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(20));
                    System.Threading.CancellationToken ct = cancellationTokenSource.Token;

                    // The finish message is sent only once. If polling times out, it is sent with a null file.
                    int reported = 0;
                    Action<string> reportOnce = (fileName) => {
                        if (System.Threading.Interlocked.Exchange(ref reported, 1) == 0)
                        {
                            finishPrinting.Invoke(fileName);
                        }
                    };
                    ct.Register(() => reportOnce(null));

                    Task.Factory.StartNewTaskContinuously(
                        () => 
                        {
                            // A blocked job is cancelled so that it ends on the cancelled path
                            // instead of waiting.
                            if (job.IsBlocked)
                            {
                                job.Cancel();
                                log.Info("Print job blocked - cancelling");
                            }

                            if (job.IsCancelled || job.IsFailed)
                            {
                                cancellationTokenSource.Cancel();
                                log.Info("Failed or cancelled print job - Proceeding to cleanup");

                                reportOnce(null);
                            }

                            if (job.IsCompleted)
                            {
                                reportOnce(_pdfFilePath);

                                cancellationTokenSource.Cancel();
                            }
                        }, ct, TimeSpan.FromSeconds(1)
                    );
                }
            }


        }



        /// <summary>
        /// Generates a bitmap of the incoming view through the IPrintPageSource and creates a PdfDocument. It does not utilize
        /// any Android WebViews.
        /// </summary>
        public class GenericPrintAdapter : PrintDocumentAdapter
        {
            private Android.Views.View view;
            private Bitmap rawPage;
            private Rect[] pageRects;
            private Context context;
            private PrintedPdfDocument document;
            private string printDocumentName;
            private IPrintPageSource pageSource;
            private float scale;
            private PrintAttributes printAttributes;

            public int PageCount { get; private set; }

            public GenericPrintAdapter(Context context, IPrintPageSource source, string jobName)
            {
                pageSource = source;
                this.context = context;
                this.printDocumentName = jobName;
            }

            /// <summary>
            /// Because this is async void, control returns to the system before the page is
            /// rendered. The callback fires only after GetPage completes. The document is rebuilt
            /// on every layout pass using the new attributes.
            /// </summary>
            public async override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras)
            {
                document = new PrintedPdfDocument(context, newAttributes);
                printAttributes = newAttributes;

                // GetPage takes the height before the width.
                view = (Android.Views.View)await pageSource.GetPage(0, (uint)document.PageContentRect.Height(),
                                                (uint)document.PageContentRect.Width());

                // Must run after the document is created, because the scale reads PageContentRect.
                CalculateScale(newAttributes);
                
                Paginate(view, document.PageContentRect.Width(), document.PageContentRect.Height());

                PrintDocumentInfo printDocInfo = new PrintDocumentInfo.Builder(printDocumentName)
                    .SetContentType(PrintContentType.Document)
                    .SetPageCount(PageCount)
                    .Build();

                callback?.OnLayoutFinished(printDocInfo, true);
            }

            /// <summary>
            /// Mils are thousandths of an inch, and the larger of the two DPIs is used. Example: at
            /// 300 dpi, 8500 mils gives 2550 px. Margins of 250 mils give 75 px each, so the width
            /// is 2550 - 150 = 2400. The scale is then the content width divided by 2400, or the
            /// height ratio if that is smaller.
            /// </summary>
            private void CalculateScale(PrintAttributes newAttributes)
            {
                int dpi = Math.Max(
                    newAttributes.GetResolution().HorizontalDpi,
                    newAttributes.GetResolution().VerticalDpi
                );

                int marginLeft = (int)((float)dpi * newAttributes.MinMargins.LeftMils / 1000);
                int marginRight = (int)((float)dpi * newAttributes.MinMargins.RightMils / 1000);
                int marginTop = (int)((float)dpi * newAttributes.MinMargins.TopMils / 1000);
                int marginBottom = (int)((float)dpi * newAttributes.MinMargins.BottomMils / 1000);

                int scaledWidth = (int)((float)dpi * newAttributes.GetMediaSize().WidthMils / 1000) - marginLeft - marginRight;
                int scaledHeight = (int)((float)dpi * newAttributes.GetMediaSize().HeightMils / 1000) - marginTop - marginBottom;

                scale = Math.Min((float)document.PageContentRect.Width() / (float)scaledWidth,
                                 (float)document.PageContentRect.Height() / (float)scaledHeight);

            }

            /// <summary>
            /// Android calls this method to write PDF data into the supplied file as the user selects which PrintableRanges that s/he wants to print.
            /// Draws the requested sections of the bitmap prepared in OnLayout onto the pages of a PrintedPdfDocument and writes it
            /// to the destination.
            /// </summary>
            /// <param name="pages">Pages.</param>
            /// <param name="destination">Destination.</param>
            /// <param name="cancellationSignal">Cancellation signal.</param>
            /// <param name="callback">Callback.</param>
            public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback)
            {
                // A cancelled request writes nothing and leaves the document open.
                if (cancellationSignal != null && cancellationSignal.IsCanceled)
                {
                    callback?.OnWriteCancelled();
                }
                else
                {
                    // Output pages are numbered from 0 no matter which source page they come from.
                    // Example: a requested range of 3 to 4 becomes output pages 0 and 1.
                    int count = 0;
                    foreach (PageRange pageRange in pages)
                    {
                        for (int i = pageRange.Start; i <= pageRange.End; i++)
                        {
                            PdfDocument.Page page = document.StartPage(count);

                            // Page indexes point into pageRects built in OnLayout, so they must
                            // lie between 0 and PageCount - 1.
                            Rect content = pageRects[i];

                            // The slice is copied to the top left of the page at the same size,
                            // with no further scaling.
                            page.Canvas.DrawBitmap(rawPage, content, new Rect(0, 0, content.Width(), content.Height()), null);

                            document.FinishPage(page);

                            count++;
                        }
                    }

                    WritePrintedPdfDoc(destination);

                    // The document is closed here and a fresh one with the same attributes is made,
                    // so a further OnWrite can run without another OnLayout.
                    document.Close();
                    document.Dispose();
                    document = new PrintedPdfDocument(context, printAttributes);

                    callback?.OnWriteFinished(pages);

                }
            }

            /// <summary>
            /// Writes the printed document using an output buffer provided by the OutputStreamInvoker class.
            /// </summary>
            /// <remarks>Which was generated from the FileDescriptor provided by the Android print manager</remarks>
            /// <param name="destination">Destination.</param>
            void WritePrintedPdfDoc(ParcelFileDescriptor destination)
            {
                FileOutputStream fos = new FileOutputStream(destination.FileDescriptor);
                OutputStreamInvoker osi = new OutputStreamInvoker(fos);

                // The whole PDF is held in memory and then written in a single call.
                using (MemoryStream ms = new MemoryStream())
                {
                    document.WriteTo(ms);
                    byte[] buffer = ms.ToArray();

                    osi.Write(buffer, 0, buffer.Length);
                }
            }

            /// <summary>
            /// Convert the View into a Bitmap that will then be converted into a pdf file.
            /// </summary>
            /// <remarks>Sets the necessary private members rawPage and pageRects.  Also sets PageCount.</remarks>
            /// <param name="view">The view to print.</param>
            /// <param name="pageWidth">Document Page Width.</param>
            /// <param name="pageHeight">Document Page Height.</param>
            void Paginate(Android.Views.View view, int pageWidth, int pageHeight)
            {
                // The view must already have a width and height above zero, because CreateBitmap
                // rejects zero sizes.
                int height = view.Height;
                int width = view.Width;

                Bitmap bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(bitmap);

                view.Layout(0, 0, width, height);
                view.Draw(canvas);

                #region Document Scale

                // Example: a view 1080 px wide on a page 540 wide gives a scale of 0.5. A height
                // of 3000 then becomes 1500, and with a page height of 700 that needs
                // ceil(1500/700) = 3 pages.
                double docScale = (double)pageWidth / (double)width;

                int scaledWidth = (int)(width * docScale);
                int scaledHeight = (int)(height * docScale);

                #endregion


                #region Pagination

                // paginate to fit within the view
                int pageCount = (int)Math.Ceiling(((double)scaledHeight) / (double)pageHeight);

                // Pages are cut from this scaled copy, not from the bitmap of the view itself.
                rawPage = Bitmap.CreateBitmap(scaledWidth, scaledHeight, Bitmap.Config.Argb8888);
                canvas = new Canvas(rawPage);
                canvas.DrawBitmap(bitmap, new Rect(0, 0, width, height),
                                          new Rect(0, 0, scaledWidth, scaledHeight),
                                          null);

                pageRects = PaginateBitmap(scaledWidth, scaledHeight, pageHeight, pageCount);

                PageCount = pageRects.Length;

                #endregion


            }

            #region Utility Methods
            /// <summary>
            /// Divide a single image into a set of smaller rectangular sections that can be printed separately.
            /// </summary>
            /// <param name="scaledWidth">Scaled Bitmap width.</param>
            /// <param name="scaledHeight">Scaled Bitmap Height. (actual height rendered on the printed page)</param>
            /// <param name="pageHeight">Page Height.</param>
            /// <param name="pageCount">Page count as ascertained from the number of pages required to print the document at its current scale.</param>
            static Rect[] PaginateBitmap(int scaledWidth, int scaledHeight, int pageHeight, int pageCount)
            {
                // The last slice holds only what remains. Example: a height of 1500 with pages of
                // 700 gives slices 0–700, 700–1400 and 1400–1500. The left edge is always 0 and
                // the right edge is always scaledWidth.
                Rect[] rects = new Rect[pageCount];

                int x = 0, y = 0;
                for (int i = 0; i < pageCount; i++)
                {
                    y += (i + 1) * pageHeight > scaledHeight ? scaledHeight - (i * pageHeight) : pageHeight;

                    rects[i] = new Rect(x, i * pageHeight, scaledWidth, y);
                }

                return rects;
            }

            #endregion


        }

    }
}
