// Stand-in for ZXing.Net.Mobile: the camera's code is read from the console as text and decoded by ZXing.Net.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public static MobileBarcodeScanningOptions Default => new MobileBarcodeScanningOptions();

        /// <summary>By default every single format that ZXing knows.</summary>
        public List<BarcodeFormat> PossibleFormats { get; set; } =
            Enum.GetValues(typeof(BarcodeFormat)).Cast<BarcodeFormat>().Where(f => f != BarcodeFormat.All_1D).ToList();
    }

    /// <summary>
    /// What the camera would see is asked on the console: the code's text, or FORMAT:text to name
    /// its format (a ZXing format name). The code is drawn with ZXing's writer and read back by
    /// ZXing's reader with the scan's formats, so the result is what ZXing decodes. Without a named
    /// format, QR_CODE is tried first, then the other formats in order. One code per scan; an empty
    /// answer cancels.
    /// </summary>
    public class MobileBarcodeScanner
    {
        public static void Initialize(Android.App.Application app)
        {
        }

        public static void Uninitialize(Android.App.Application app)
        {
        }

        public string TopText { get; set; }
        public string BottomText { get; set; }

        /// <summary>The console needs no focusing.</summary>
        public void AutoFocus()
        {
        }

        public void ScanContinuously(MobileBarcodeScanningOptions options, Action<Result> scanHandler)
        {
            var formats = options?.PossibleFormats?.Count > 0 ? options.PossibleFormats : MobileBarcodeScanningOptions.Default.PossibleFormats;
            var title = string.Join(" / ", new[] { TopText, BottomText }.Where(t => !string.IsNullOrEmpty(t)));
            while (true) {
                var answer = StandInConsole.Ask($"Scanner{(title.Length > 0 ? " (" + title + ")" : "")}: text of the code, or FORMAT:text (empty cancels):");
                if (string.IsNullOrEmpty(answer))
                    return;
                var result = Decode(answer, formats);
                if (result != null) {
                    scanHandler(result);
                    return;
                }
                StandInConsole.WriteLine($"No {string.Join(", ", formats)} code reads: {answer}");
            }
        }

        public void Cancel()
        {
        }

        static Result Decode(string answer, List<BarcodeFormat> formats)
        {
            var text = answer;
            IEnumerable<BarcodeFormat> tries = formats.OrderBy(f => f == BarcodeFormat.QR_CODE ? 0 : 1);
            int colon = answer.IndexOf(':');
            var name = colon > 0 ? Enum.GetNames(typeof(BarcodeFormat)).FirstOrDefault(n => string.Equals(n, answer.Substring(0, colon), StringComparison.OrdinalIgnoreCase)) : null;
            if (name != null && name != nameof(BarcodeFormat.All_1D)) {
                var named = (BarcodeFormat)Enum.Parse(typeof(BarcodeFormat), name);
                text = answer.Substring(colon + 1);
                tries = formats.Contains(named) ? new[] { named } : new BarcodeFormat[0];
            }
            foreach (var format in tries) {
                var result = DrawAndRead(text, format, formats);
                if (result != null)
                    return result;
            }
            return null;
        }

        static Result DrawAndRead(string text, BarcodeFormat format, List<BarcodeFormat> formats)
        {
            BitMatrix matrix;
            try {
                matrix = new BarcodeWriterGeneric { Format = format, Options = new EncodingOptions { Height = 60, Margin = 10 } }.Encode(text);
            } catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is InvalidOperationException || e is WriterException) {
                return null;
            }
            const int scale = 2;
            int width = matrix.Width * scale, height = matrix.Height * scale;
            var pixels = new byte[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    pixels[y * width + x] = matrix[x / scale, y / scale] ? (byte)0 : (byte)255;
            var reader = new BarcodeReaderGeneric { AutoRotate = false, Options = new DecodingOptions { PossibleFormats = formats, TryHarder = true } };
            return reader.Decode(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8);
        }
    }
}
