/*
 * Supplies the Android barcode scanner to the shared code through the dependency service, built on
 * ZXing's MobileBarcodeScanner. Start turns the requested symbology names into ZXing formats,
 * narrows the default options to them and begins continuous scanning. Each decoded result is moved
 * to the main thread and raised as OnScanResult, with its format cast to the model enum. Stop
 * cancels the scan and uninitializes the scanner. The static constructor checks that the ZXing and
 * model format enums line up member for member, which that cast depends on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using xpulsar.DependencyServices;
using xpulsar.Models;
using xpulsar.Util;

using ZXing;
using ZXing.Mobile;

using BarcodeFormat = ZXing.BarcodeFormat;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.BarcodeScannerControl))]
namespace xpulsar.Droid
{
    public class BarcodeScannerControl : IBarcodeScannerControl
    {
        bool _scanning;
        MobileBarcodeScanner _scanner;
        /// <summary>
        /// Keys are lowercase because Start lowercases each requested name before lookup, so "QR"
        /// finds QR_CODE. Both code39 and code39mod43 map to CODE_39, so asking for both adds that
        /// format twice.
        /// </summary>
        readonly IReadOnlyDictionary<string, BarcodeFormat> SymbologiesMap = new Dictionary<string, BarcodeFormat>
        {
            { "upce", BarcodeFormat.UPC_E },
            { "upca", BarcodeFormat.UPC_A },
            { "ean13", BarcodeFormat.EAN_13 },
            { "code39", BarcodeFormat.CODE_39 },
            { "code39mod43", BarcodeFormat.CODE_39 },
            { "ean8", BarcodeFormat.EAN_8 },
            { "code93", BarcodeFormat.CODE_93 },
            { "code128", BarcodeFormat.CODE_128 },
            { "pdf417", BarcodeFormat.PDF_417 },
            { "qr", BarcodeFormat.QR_CODE },
            { "aztec", BarcodeFormat.AZTEC }
        };

        /// <summary>
        /// Both loops compare member names position by position in the enums' value order and
        /// report any mismatch through LUAssert. OnScanResultDroid casts one enum to the other by
        /// number, so the two enums must stay aligned whenever either changes.
        /// </summary>
        static BarcodeScannerControl()
        {
            var barcodeformatNames = Enum.GetNames(typeof(ZXing.BarcodeFormat));
            var scanModelNames = Enum.GetNames(typeof(xpulsar.Models.BarcodeFormat));
            ErrorUtil.LUAssert(barcodeformatNames.Length == scanModelNames.Length);
            for (int i = 0, Length = barcodeformatNames.Length; i < Length; i++)
            {
                ErrorUtil.LUAssert(barcodeformatNames[i] == scanModelNames[i]);
            }

            var values1 = Enum.GetValues(typeof(ZXing.BarcodeFormat));
            var values2 = Enum.GetValues(typeof(Models.BarcodeFormat));
            ErrorUtil.LUAssert(values1.Length == values2.Length);
            for (int i = 0, Length = values1.Length; i < Length; i++)
            {
                var value1 = values1.GetValue(i).ToString();
                value1 = value1.Substring(value1.LastIndexOf(".") + 1);
                var value2 = values2.GetValue(i).ToString();
                value2 = value2.Substring(value2.LastIndexOf(".") + 1);
                ErrorUtil.LUAssert(value1 == value2);
            }
        }
        /// <summary>
        /// Initializes the scanner against the application, then sets autofocus and the overlay
        /// texts once; every Start reuses this instance.
        /// </summary>
        public BarcodeScannerControl()
        {
            MobileBarcodeScanner.Initialize(MainActivity.AndroidApplication);

            _scanner = new MobileBarcodeScanner();
            _scanner.AutoFocus();
            _scanner.TopText = Resources.AppResources.Scan_TapToFocus;
            _scanner.BottomText = Resources.AppResources.Scan_AlignMessage;
        }



        /// <summary>
        /// Scanner selection has no effect here: any id is ignored, and AvailableScanners returns a
        /// new empty dictionary.
        /// </summary>
        public Task SelectScannerAsync(string scannerId)
        {
            return Task.FromResult(0);
        }

        public IReadOnlyDictionary<string, string> AvailableScanners
        {
            get
            {
                var result = new Dictionary<string, string>();
                return result;
            }
        }

        IReadOnlyList<string> _requestedSymbologies;
        public IReadOnlyList<string> RequestedSymbologies 
        { get => _requestedSymbologies; set => _requestedSymbologies = value; }

        public event EventHandler<ScanModel> OnScanResult;

        // Start scanning. If a scan occurs - emit OnScanResult(text)
        // Start can be called repeatedly - if already scanning, this is
        // a no-op.
        public Task Start()
        {
            // The lock makes the check and the set of _scanning one step, so of two concurrent
            // Start calls only one goes on to scan.
            lock (this)
            {
                if (_scanning)
                {
                    return Task.FromResult(0);
                }
                _scanning = true;
            }

            // Repeated here because Stop uninitializes, so a Start after Stop sets the scanner up
            // again.
            MobileBarcodeScanner.Initialize(MainActivity.AndroidApplication);
            MobileBarcodeScanningOptions options = MobileBarcodeScanningOptions.Default;

            if (RequestedSymbologies != null && RequestedSymbologies.Count > 0)
            {
                var possibleFormats = options.PossibleFormats;
                var enabledScanners = new List<BarcodeFormat>();
                foreach (var p in RequestedSymbologies)
                {
                    BarcodeFormat format;
                    if (SymbologiesMap.TryGetValue(p.ToLower(), out format))
                    {
                        if (possibleFormats.Contains(format))
                        {
                            enabledScanners.Add(format);
                        }

                        else
                        {
                            log.Warn("Barcode scanner symbology " + p + " not supported by current scanner device");
                        }
                    }
                    else
                    {
                        log.Warn("IGNORING unknown barcode scanner symbology " + p);
                    }
                }

                // If no requested name was both known and supported, the defaults stay. For
                // example, a request of only "foo" logs a warning and scans with the default
                // formats, not with none.
                if (enabledScanners.Count > 0)
                {
                    options.PossibleFormats = enabledScanners;
                }
            }

            // Returns at once with a completed task; results arrive through OnScanResultDroid,
            // once per decoded barcode, until Stop.
            _scanner.ScanContinuously(options, OnScanResultDroid);

            return Task.FromResult(0);
        }

        // Stop scanning
        public Task Stop()
        {
            _scanning = false;
            _scanner.Cancel();

            MobileBarcodeScanner.Uninitialize(MainActivity.AndroidApplication);

            return Task.FromResult(0);
        }

        protected void OnScanResultDroid(Result scanResult)
        {
            ErrorUtil.LUAssert(scanResult != null);

            // Handlers run on the UI thread. The event is invoked directly, so a handler must be
            // attached before the first result arrives.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                var scanModel = new ScanModel { Format = (xpulsar.Models.BarcodeFormat)scanResult.BarcodeFormat, Text = scanResult.Text };
                OnScanResult.Invoke(this, scanModel);
            });
        }
    }
}
