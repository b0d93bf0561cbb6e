// Stand-in for SignaturePad.Forms: a view that keeps the strokes it is given (set, or typed into its field) and draws them into a PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png
    }

    /// <summary>
    /// The strokes are lists of points in the view's own units, one list per stroke, as a finger
    /// would draw them. The image is the view's size (or the strokes' extent), one pixel per unit.
    /// On the screen the pad is a field: what is typed there is the strokes, "x,y x,y ..." for a
    /// stroke and ';' between strokes; empty clears the pad, text that is not strokes leaves it blank.
    /// </summary>
    public class SignaturePadView : ContentView
    {
        List<Point[]> _strokes = new List<Point[]>();

        public SignaturePadView()
        {
            var field = new Entry { Placeholder = "signature: x,y x,y ...; next stroke" };
            field.Completed += (sender, e) => {
                Strokes = ParseStrokes(field.Text, out bool valid);
                if (!valid)
                    StandIn.StandInConsole.WriteLine("Not strokes (x,y x,y ...; x,y ...): " + field.Text);
            };
            Content = field;
        }

        static List<Point[]> ParseStrokes(string text, out bool valid)
        {
            var strokes = new List<Point[]>();
            valid = true;
            foreach (var stroke in (text ?? "").Split(';')) {
                var points = new List<Point>();
                foreach (var pair in stroke.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)) {
                    var xy = pair.Split(',');
                    if (xy.Length != 2
                        || !double.TryParse(xy[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double x)
                        || !double.TryParse(xy[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double y)) {
                        valid = false;
                        return new List<Point[]>();
                    }
                    points.Add(new Point(x, y));
                }
                if (points.Count > 0)
                    strokes.Add(points.ToArray());
            }
            return strokes;
        }

        /// <summary>
        /// This stub keeps these caption and colour properties as plain properties, not bindable
        /// ones, and nothing shows them. SignaturePad.Forms uses them to draw the prompt and the
        /// clear label on the pad.
        /// </summary>
        public string ClearText { get; set; }
        public Color ClearTextColor { get; set; }
        public string PromptText { get; set; }
        public Color PromptTextColor { get; set; }
        public Color StrokeColor { get; set; } = Color.Black;
        public float StrokeWidth { get; set; } = 2f;

        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get => _strokes;
            set => _strokes = (value ?? Enumerable.Empty<IEnumerable<Point>>()).Select(s => s.ToArray()).Where(s => s.Length > 0).ToList();
        }

        public bool IsBlank => _strokes.Count == 0;

        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            return GetImageStreamAsync(format, StrokeColor, BackgroundColor, shouldCrop, keepAspectRatio);
        }

        /// <summary>
        /// The signature as a PNG; with shouldCrop, only the part the strokes cover. No scaling is
        /// done, so the aspect ratio is always kept.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, Color strokeColor, Color fillColor, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            if (IsBlank)
                return Task.FromResult<Stream>(null);

            double half = Math.Max(StrokeWidth, 1f) / 2;
            var points = _strokes.SelectMany(s => s).ToList();
            double left = 0, top = 0;
            double right = WidthRequest > 0 ? WidthRequest : points.Max(p => p.X) + half;
            double bottom = HeightRequest > 0 ? HeightRequest : points.Max(p => p.Y) + half;
            if (shouldCrop) {
                left = Math.Max(left, points.Min(p => p.X) - half);
                top = Math.Max(top, points.Min(p => p.Y) - half);
                right = Math.Min(right, points.Max(p => p.X) + half);
                bottom = Math.Min(bottom, points.Max(p => p.Y) + half);
            }
            int width = Math.Max(1, (int)Math.Ceiling(right - left));
            int height = Math.Max(1, (int)Math.Ceiling(bottom - top));

            var fill = Rgba(fillColor, new byte[] { 255, 255, 255, 0 });
            var ink = Rgba(strokeColor, new byte[] { 0, 0, 0, 255 });
            var pixels = new byte[width * height * 4];
            for (int i = 0; i < pixels.Length; i += 4)
                Array.Copy(fill, 0, pixels, i, 4);

            foreach (var stroke in _strokes) {
                var previous = stroke[0];
                Dot(pixels, width, height, previous.X - left, previous.Y - top, half, ink);
                foreach (var point in stroke.Skip(1)) {
                    double dx = point.X - previous.X, dy = point.Y - previous.Y;
                    int steps = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy) * 2));
                    for (int s = 1; s <= steps; s++)
                        Dot(pixels, width, height, previous.X + dx * s / steps - left, previous.Y + dy * s / steps - top, half, ink);
                    previous = point;
                }
            }
            return Task.FromResult<Stream>(new MemoryStream(Png(pixels, width, height)));
        }

        static byte[] Rgba(Color color, byte[] fallback)
        {
            if (color.IsDefault)
                return fallback;
            return new[] { (byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255) };
        }

        static void Dot(byte[] pixels, int width, int height, double cx, double cy, double radius, byte[] ink)
        {
            for (int y = (int)Math.Floor(cy - radius); y <= (int)Math.Ceiling(cy + radius); y++) {
                for (int x = (int)Math.Floor(cx - radius); x <= (int)Math.Ceiling(cx + radius); x++) {
                    if (x < 0 || y < 0 || x >= width || y >= height)
                        continue;
                    double ox = x + 0.5 - cx, oy = y + 0.5 - cy;
                    if (ox * ox + oy * oy <= radius * radius)
                        Array.Copy(ink, 0, pixels, (y * width + x) * 4, 4);
                }
            }
        }

        /// <summary>An 8-bit RGBA PNG, rows unfiltered.</summary>
        static byte[] Png(byte[] rgba, int width, int height)
        {
            var raw = new MemoryStream();
            using (var zlib = new ZLibStream(raw, CompressionLevel.Optimal, leaveOpen: true)) {
                for (int y = 0; y < height; y++) {
                    zlib.WriteByte(0);
                    zlib.Write(rgba, y * width * 4, width * 4);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;  // bits per channel
            header[9] = 6;  // RGBA
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var buffer = new byte[12 + data.Length];
            BigEndian(buffer, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
                buffer[4 + i] = (byte)type[i];
            Array.Copy(data, 0, buffer, 8, data.Length);
            BigEndian(buffer, 8 + data.Length, Crc32(buffer, 4, 4 + data.Length));
            png.Write(buffer, 0, buffer.Length);
        }

        static void BigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static uint Crc32(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++) {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
