/*
 * Lets a caller list scanners, select one, set the symbologies to request, start and stop scanning
 * and receive ScanModel results through an event; also declares a date-time handler delegate.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

using xpulsar.Models;

namespace xpulsar
{
    public interface IBarcodeScannerControl
    {
        IReadOnlyDictionary<string, string> AvailableScanners { get; }
        Task SelectScannerAsync(string scannerId);
        IReadOnlyList<string> RequestedSymbologies { get; set; }

        event EventHandler<ScanModel> OnScanResult;

        Task Start();
        Task Stop();
    }

    public delegate void DateTimeSelectedHandler(object sender, EventArgs e);
}
