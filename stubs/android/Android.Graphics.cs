// Stand-in for Mono.Android's drawing and printing: Android.Graphics (+Drawables, +Pdf) and Android.Print (+Pdf), drawn with SkiaSharp; a print job goes nowhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using SkiaSharp;
using StandIn;

namespace Android.Graphics
{
    public struct Color
    {
        readonly uint _argb;

        public Color(int argb) { _argb = unchecked((uint)argb); }
        public Color(int r, int g, int b, int a = 255) { _argb = ((uint)(a & 255) << 24) | ((uint)(r & 255) << 16) | ((uint)(g & 255) << 8) | (uint)(b & 255); }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;
        public int ToArgb() => unchecked((int)_argb);

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(0, 0, 0);
        public static Color Gray => new Color(136, 136, 136);

        public static implicit operator int(Color color) => color.ToArgb();

        internal SKColor ToSK() => new SKColor(_argb);

        public override string ToString() => "#" + _argb.ToString("X8");
    }

    public class Rect : Java.Lang.Object
    {
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }

        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int Width() => Right - Left;
        public int Height() => Bottom - Top;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        internal SKRect ToSK() => new SKRect(Left, Top, Right, Bottom);
    }

    public class Matrix : Java.Lang.Object
    {
    }

    public class Paint : Java.Lang.Object
    {
        internal readonly SKPaint SK = new SKPaint();

        public bool AntiAlias { get => SK.IsAntialias; set => SK.IsAntialias = value; }

        public Color Color
        {
            get => new Color(unchecked((int)(uint)SK.Color));
            set => SK.Color = value.ToSK();
        }

        public void SetStyle(Style style) => SK.Style = style.SK;

        public sealed class Style : Java.Lang.Object
        {
            internal readonly SKPaintStyle SK;
            Style(SKPaintStyle style) { SK = style; }
            public static readonly Style Fill = new Style(SKPaintStyle.Fill);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                SK.Dispose();
            base.Dispose(disposing);
        }
    }

    public class Path : Java.Lang.Object
    {
        internal readonly SKPath SK = new SKPath();

        public void AddCircle(float x, float y, float radius, Direction dir) => SK.AddCircle(x, y, radius, dir.SK);

        public sealed class Direction : Java.Lang.Object
        {
            internal readonly SKPathDirection SK;
            Direction(SKPathDirection dir) { SK = dir; }
            public static readonly Direction Ccw = new Direction(SKPathDirection.CounterClockwise);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                SK.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A bitmap in memory (SkiaSharp).</summary>
    public class Bitmap : Java.Lang.Object
    {
        internal readonly SKBitmap SK;

        internal Bitmap(SKBitmap bitmap) { SK = bitmap; }

        public int Width => SK.Width;
        public int Height => SK.Height;

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            // Android throws IllegalArgumentException here; this stub throws the base
            // Java.Lang.Exception, so a catch for IllegalArgumentException misses it. The config
            // argument is never read.
            if (width <= 0 || height <= 0)
                throw new Java.Lang.Exception("width and height must be > 0");
            var bitmap = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul));
            bitmap.Erase(SKColors.Transparent);
            return new Bitmap(bitmap);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.SK.Resize(new SKImageInfo(dstWidth, dstHeight, src.SK.ColorType, src.SK.AlphaType),
                filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest)));

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // The quality is passed on unchecked; Android throws IllegalArgumentException for a
            // quality outside 0 to 100.
            using (var data = SK.Encode(format.SK, quality)) {
                if (data == null)
                    return false;
                data.SaveTo(stream);
                return true;
            }
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream) => Task.Run(() => Compress(format, quality, stream));

        public sealed class Config : Java.Lang.Object
        {
            Config() { }
            public static readonly Config Argb8888 = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            internal readonly SKEncodedImageFormat SK;
            CompressFormat(SKEncodedImageFormat format) { SK = format; }
            public static readonly CompressFormat Jpeg = new CompressFormat(SKEncodedImageFormat.Jpeg);
            public static readonly CompressFormat Png = new CompressFormat(SKEncodedImageFormat.Png);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                SK.Dispose();
            base.Dispose(disposing);
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        /// <summary>Decodes an image file; with InJustDecodeBounds it only reads the size into the options and returns null.</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (opts != null) {
                opts.OutWidth = opts.OutHeight = -1;
            }
            if (string.IsNullOrEmpty(pathName) || !File.Exists(pathName))
                return null;
            using (var codec = SKCodec.Create(pathName)) {
                if (codec == null)
                    return null;
                if (opts != null) {
                    opts.OutWidth = codec.Info.Width;
                    opts.OutHeight = codec.Info.Height;
                }
                if (opts != null && opts.InJustDecodeBounds)
                    return null;
            }
            var bitmap = SKBitmap.Decode(pathName);
            return bitmap == null ? null : new Bitmap(bitmap);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // An offset or length outside the array throws ArgumentOutOfRangeException from the
            // span here, where Android throws ArrayIndexOutOfBoundsException.
            var bitmap = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return bitmap == null ? null : new Bitmap(bitmap);
        }
    }

    public class Canvas : Java.Lang.Object
    {
        internal readonly SKCanvas SK;
        readonly bool _owned;

        public Canvas(Bitmap bitmap)
        {
            SK = new SKCanvas(bitmap.SK);
            _owned = true;
        }

        internal Canvas(SKCanvas canvas) { SK = canvas; }

        public int Save() => SK.Save();
        public void Restore() => SK.Restore();
        /// <summary>
        /// This always returns true; Android returns whether the clip that is left is non-empty.
        /// </summary>
        public bool ClipPath(Path path) { SK.ClipPath(path.SK, SKClipOperation.Intersect, true); return true; }
        /// <summary>
        /// A null paint draws with a default Skia paint here; Android throws a
        /// NullPointerException.
        /// </summary>
        public void DrawPath(Path path, Paint paint) => SK.DrawPath(path.SK, paint?.SK ?? new SKPaint());
        /// <summary>
        /// Clear writes the color in source mode, so a translucent color replaces the pixels;
        /// Android's DrawColor blends it over them.
        /// </summary>
        public void DrawColor(Color color) => SK.Clear(color.ToSK());

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
            using (var image = SKImage.FromBitmap(bitmap.SK))
                SK.DrawImage(image, src?.ToSK() ?? new SKRect(0, 0, bitmap.Width, bitmap.Height), dst.ToSK(), new SKSamplingOptions(SKFilterMode.Linear), paint?.SK);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _owned)
                SK.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; }

        internal void DrawOn(Canvas canvas, int width, int height)
        {
            using (var paint = new SKPaint { Color = Color.ToSK() })
                canvas.SK.DrawRect(0, 0, width, height, paint);
        }
    }

    public class GradientDrawable : Drawable
    {
        public int Color { get; private set; }
        public int StrokeWidth { get; private set; }
        public int StrokeColor { get; private set; }
        public float CornerRadius { get; private set; }

        public void SetColor(int argb) => Color = argb;

        public void SetStroke(int width, int color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }
}

namespace Android.Graphics.Pdf
{
    /// <summary>A PDF document written with SkiaSharp: pages are drawn on their canvas and the file is written at WriteTo.</summary>
    public class PdfDocument : Java.Lang.Object
    {
        readonly MemoryStream _buffer = new MemoryStream();
        readonly SKDocument _document;
        bool _closed;

        public PdfDocument()
        {
            _document = SKDocument.CreatePdf(_buffer);
        }

        public Page StartPage(PageInfo pageInfo)
        {
            var canvas = _document.BeginPage(pageInfo.PageWidth, pageInfo.PageHeight);
            return new Page(new Canvas(canvas), pageInfo);
        }

        /// <summary>
        /// The page argument is ignored and whatever page is open ends; Android throws if it is not
        /// the current page. StartPage here also does not check that the previous page was
        /// finished, as Android does.
        /// </summary>
        public void FinishPage(Page page) => _document.EndPage();

        public void WriteTo(Stream output)
        {
            // The first WriteTo closes the Skia document, so no page can be added after it;
            // Android's writeTo does not close the document.
            if (!_closed) {
                _document.Close();
                _closed = true;
            }
            _buffer.WriteTo(output);
        }

        public void Close()
        {
            if (!_closed) {
                _document.Close();
                _closed = true;
            }
        }

        public class PageInfo : Java.Lang.Object
        {
            public PageInfo(int pageWidth, int pageHeight, int pageNumber)
            {
                PageWidth = pageWidth;
                PageHeight = pageHeight;
                PageNumber = pageNumber;
            }

            public int PageWidth { get; }
            public int PageHeight { get; }
            public int PageNumber { get; }
        }

        public class Page : Java.Lang.Object
        {
            internal Page(Canvas canvas, PageInfo info)
            {
                Canvas = canvas;
                Info = info;
            }

            public Canvas Canvas { get; }
            public PageInfo Info { get; }
        }
    }

    public enum PdfRenderMode
    {
        ForDisplay = 1,
        ForPrint = 2,
    }

    /// <summary>Opens a PDF file and counts its pages; a page renders as a blank white page (there is no PDF rasteriser).</summary>
    public class PdfRenderer : Java.Lang.Object
    {
        public PdfRenderer(ParcelFileDescriptor input)
        {
            string text;
            using (var reader = new StreamReader(input.Stream, Encoding.Latin1, false, 4096, true)) {
                input.Stream.Position = 0;
                text = reader.ReadToEnd();
            }
            if (!text.StartsWith("%PDF", StringComparison.Ordinal))
                throw new Java.IO.IOException("not a PDF file");
            // Pages are counted from /Type /Page entries in the file's raw text, with at least one
            // reported; Android takes the count from the parsed document.
            PageCount = Math.Max(1, Regex.Matches(text, @"/Type\s*/Page(?![a-zA-Z])").Count);
        }

        public int PageCount { get; }

        public Page OpenPage(int index)
        {
            if (index < 0 || index >= PageCount)
                throw new ArgumentOutOfRangeException(nameof(index));
            // A new page is returned even while another is open; Android throws
            // IllegalStateException until the current page is closed.
            return new Page();
        }

        public class Page : Java.Lang.Object
        {
            public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderMode renderMode)
            {
                // The clip, transform and render mode are ignored and the whole bitmap turns
                // white, where Android draws the page content into the clip through the transform.
                using (var canvas = new SKCanvas(destination.SK))
                    canvas.Clear(SKColors.White);
            }

            public void Close()
            {
            }
        }
    }
}

namespace Android.Print
{
    public enum PrintColorMode
    {
        Monochrome = 1,
        Color = 2,
    }

    public enum PrintContentType
    {
        Unknown = -1,
        Document = 0,
        Photo = 1,
    }

    public class PageRange : Java.Lang.Object
    {
        public PageRange(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int Start { get; }
        public int End { get; }
        public static readonly PageRange AllPages = new PageRange(0, int.MaxValue);
    }

    public class PrintAttributes : Java.Lang.Object
    {
        MediaSize _mediaSize;
        Resolution _resolution;

        public Margins MinMargins { get; private set; }
        public PrintColorMode ColorMode { get; private set; }
        public MediaSize GetMediaSize() => _mediaSize;
        public Resolution GetResolution() => _resolution;

        public sealed class Builder : Java.Lang.Object
        {
            /// <summary>
            /// Build hands back defaults here (US Letter, 300 dpi, no margins, color) for anything
            /// not set, where Android leaves such values unset and its getters give null or 0.
            /// </summary>
            readonly PrintAttributes _attributes = new PrintAttributes { _mediaSize = MediaSize.NaLetter, _resolution = new Resolution("default", "default", 300, 300), MinMargins = Margins.NoMargins, ColorMode = PrintColorMode.Color };

            public Builder SetColorMode(PrintColorMode colorMode) { _attributes.ColorMode = colorMode; return this; }
            public Builder SetMediaSize(MediaSize mediaSize) { _attributes._mediaSize = mediaSize; return this; }
            public Builder SetMinMargins(Margins margins) { _attributes.MinMargins = margins; return this; }
            public Builder SetResolution(Resolution resolution) { _attributes._resolution = resolution; return this; }
            public PrintAttributes Build() => _attributes;
        }

        public sealed class Margins : Java.Lang.Object
        {
            public Margins(int leftMils, int topMils, int rightMils, int bottomMils)
            {
                LeftMils = leftMils; TopMils = topMils; RightMils = rightMils; BottomMils = bottomMils;
            }

            public static readonly Margins NoMargins = new Margins(0, 0, 0, 0);
            public int LeftMils { get; }
            public int TopMils { get; }
            public int RightMils { get; }
            public int BottomMils { get; }
        }

        public sealed class MediaSize : Java.Lang.Object
        {
            MediaSize(string id, int widthMils, int heightMils)
            {
                Id = id; WidthMils = widthMils; HeightMils = heightMils;
            }

            public static readonly MediaSize IsoA4 = new MediaSize("ISO_A4", 8268, 11693);
            public static readonly MediaSize NaLetter = new MediaSize("NA_LETTER", 8500, 11000);
            public static readonly MediaSize NaLegal = new MediaSize("NA_LEGAL", 8500, 14000);
            public string Id { get; }
            public int WidthMils { get; }
            public int HeightMils { get; }
        }

        public sealed class Resolution : Java.Lang.Object
        {
            public Resolution(string id, string label, int horizontalDpi, int verticalDpi)
            {
                Id = id; Label = label; HorizontalDpi = horizontalDpi; VerticalDpi = verticalDpi;
            }

            public string Id { get; }
            public string Label { get; }
            public int HorizontalDpi { get; }
            public int VerticalDpi { get; }
        }
    }

    public class PrintDocumentInfo : Java.Lang.Object
    {
        public string Name { get; private set; }
        public int PageCount { get; private set; } = -1;
        public PrintContentType ContentType { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly PrintDocumentInfo _info = new PrintDocumentInfo();

            public Builder(string name) { _info.Name = name; }

            public Builder SetContentType(PrintContentType type) { _info.ContentType = type; return this; }
            public Builder SetPageCount(int pageCount) { _info.PageCount = pageCount; return this; }
            public PrintDocumentInfo Build() => _info;
        }
    }

    /// <summary>What a document to print goes through: layout for given attributes, then write of pages to a file.</summary>
    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public virtual void OnStart() { }
        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras);
        public abstract void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback);
        public virtual void OnFinish() { }

        public class LayoutResultCallback : Java.Lang.Object
        {
            protected LayoutResultCallback() { }
            public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed) { }
            public virtual void OnLayoutFailed(string error) { }
            public virtual void OnLayoutCancelled() { }
        }

        public class WriteResultCallback : Java.Lang.Object
        {
            protected WriteResultCallback() { }
            public virtual void OnWriteFinished(PageRange[] pages) { }
            public virtual void OnWriteFailed(string error) { }
            public virtual void OnWriteCancelled() { }
        }
    }

    /// <summary>A web view's print adapter: lays the page's text out on the pages and writes a PDF.</summary>
    internal sealed class TextPrintDocumentAdapter : PrintDocumentAdapter
    {
        readonly string _name;
        readonly string _text;
        List<List<string>> _pages;
        PrintAttributes _attributes;
        const float FontSize = 11f;

        public TextPrintDocumentAdapter(string name, string html)
        {
            _name = name;
            _text = HtmlToText(html);
        }

        /// <summary>
        /// Only the text is kept; images, styles and layout are dropped, where a real web view
        /// prints the page as it is rendered.
        /// </summary>
        static string HtmlToText(string html)
        {
            var text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<(br|/p|/div|/tr|/h[1-6]|/li)[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]+>", "");
            text = WebUtility.HtmlDecode(text);
            text = Regex.Replace(text, @"[ \t\r\f]+", " ");
            text = Regex.Replace(text, @" ?\n ?", "\n");
            return Regex.Replace(text, @"\n{3,}", "\n\n").Trim();
        }

        static (float w, float h) PageSize(PrintAttributes a) =>
            (a.GetMediaSize().WidthMils * 72f / 1000f, a.GetMediaSize().HeightMils * 72f / 1000f);

        static float Margin(int mils) => Math.Max(36f, mils * 72f / 1000f);

        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras)
        {
            if (cancellationSignal?.IsCanceled == true) {
                callback?.OnLayoutCancelled();
                return;
            }
            _attributes = newAttributes ?? new PrintAttributes.Builder().Build();
            var (w, h) = PageSize(_attributes);
            var m = _attributes.MinMargins;
            float width = w - Margin(m.LeftMils) - Margin(m.RightMils);
            int linesPerPage = Math.Max(1, (int)((h - Margin(m.TopMils) - Margin(m.BottomMils)) / (FontSize * 1.3f)));
            _pages = new List<List<string>> { new List<string>() };
            using (var font = new SKFont(SKTypeface.Default, FontSize)) {
                foreach (var paragraph in _text.Split('\n')) {
                    foreach (var line in Wrap(paragraph, font, width)) {
                        if (_pages[_pages.Count - 1].Count == linesPerPage)
                            _pages.Add(new List<string>());
                        _pages[_pages.Count - 1].Add(line);
                    }
                }
            }
            callback?.OnLayoutFinished(new PrintDocumentInfo.Builder(_name).SetContentType(PrintContentType.Document).SetPageCount(_pages.Count).Build(), true);
        }

        static IEnumerable<string> Wrap(string paragraph, SKFont font, float width)
        {
            var line = new StringBuilder();
            foreach (var word in paragraph.Split(' ')) {
                string candidate = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && font.MeasureText(candidate) > width) {
                    yield return line.ToString();
                    line.Clear().Append(word);
                } else {
                    line.Clear().Append(candidate);
                }
            }
            yield return line.ToString();
        }

        public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback)
        {
            if (cancellationSignal?.IsCanceled == true) {
                callback?.OnWriteCancelled();
                return;
            }
            try {
                var (w, h) = PageSize(_attributes);
                var m = _attributes.MinMargins;
                var stream = destination.Stream;
                stream.SetLength(0);
                using (var document = SKDocument.CreatePdf(stream))
                using (var font = new SKFont(SKTypeface.Default, FontSize))
                using (var paint = new SKPaint { Color = SKColors.Black, IsAntialias = true }) {
                    for (int i = 0; i < _pages.Count; i++) {
                        if (!InRanges(pages, i))
                            continue;
                        var canvas = document.BeginPage(w, h);
                        float y = Margin(m.TopMils) + FontSize;
                        foreach (var line in _pages[i]) {
                            canvas.DrawText(line, Margin(m.LeftMils), y, SKTextAlign.Left, font, paint);
                            y += FontSize * 1.3f;
                        }
                        document.EndPage();
                    }
                    document.Close();
                }
                stream.Flush();
                callback?.OnWriteFinished(pages);
            } catch (System.Exception e) {
                callback?.OnWriteFailed(e.Message);
            }
        }

        static bool InRanges(PageRange[] ranges, int page)
        {
            if (ranges == null)
                return true;
            foreach (var r in ranges)
                if (page >= r.Start && page <= r.End)
                    return true;
            return false;
        }
    }

    public class PrintJob : Java.Lang.Object
    {
        internal PrintJob(string name) { Name = name; }

        public string Name { get; }
        /// <summary>
        /// These are fixed values, so a job here never blocks or fails; Android's job reports the
        /// state it has in the print spooler.
        /// </summary>
        public bool IsBlocked => false;
        public bool IsCancelled { get; private set; }
        public bool IsFailed => false;
        public bool IsCompleted { get; internal set; }
        public void Cancel() => IsCancelled = !IsCompleted;
    }

    /// <summary>The phone has no printer: a job prints a line, the system finishes the document at once, and the job counts as done.</summary>
    public class PrintManager : Java.Lang.Object
    {
        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            var job = new PrintJob(printJobName);
            StandInConsole.WriteLine("[print] " + printJobName + " (no printer: the job goes nowhere)");
            // Only OnStart and OnFinish run, in one posted callback, and the attributes argument
            // is never read. The adapter's OnLayout and OnWrite are never called, where Android's
            // print system lays out and writes the document before finishing it.
            MainLooper.Post(() => {
                documentAdapter.OnStart();
                job.IsCompleted = true;
                documentAdapter.OnFinish();
            });
            return job;
        }
    }
}

namespace Android.Print.Pdf
{
    /// <summary>A PDF document whose pages have the print attributes' media size (in points) and margins.</summary>
    public class PrintedPdfDocument : Android.Graphics.Pdf.PdfDocument
    {
        readonly int _width, _height;

        public PrintedPdfDocument(Context context, PrintAttributes attributes)
        {
            var size = attributes.GetMediaSize();
            _width = (int)(size.WidthMils * 72L / 1000);
            _height = (int)(size.HeightMils * 72L / 1000);
            var m = attributes.MinMargins ?? PrintAttributes.Margins.NoMargins;
            PageContentRect = new Android.Graphics.Rect((int)(m.LeftMils * 72L / 1000), (int)(m.TopMils * 72L / 1000),
                _width - (int)(m.RightMils * 72L / 1000), _height - (int)(m.BottomMils * 72L / 1000));
        }

        public Android.Graphics.Rect PageContentRect { get; }

        public Page StartPage(int pageNumber) => StartPage(new PageInfo(_width, _height, pageNumber));
    }
}
