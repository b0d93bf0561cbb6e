/*
 * Holds a scanned barcode's decoded text and its ZXing format.
 */
using ZXing;

namespace xpulsar.Models
{
    public class ScanModel {
        public string Text {get; set;}
        public BarcodeFormat Format {get; set;}
    }
}
