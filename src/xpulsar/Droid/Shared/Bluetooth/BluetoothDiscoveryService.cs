/*
 * Finds named Bluetooth LE peripherals and reads a single characteristic value from one of them,
 * using the IBleManager resolved from ShinyHost. DiscoverDevices scans for a fixed five seconds
 * and returns every peripheral collected so far, raising OnDeviceFound once per distinct name.
 * ReadCharacteristic stores the target service, characteristic ids and value type in fields, then
 * starts a callback chain: connect, then OnConnected, then OnGetCharacteristic, then a background
 * read that fills readValue and completes valueReadTask. The method waits on that task or a
 * five-second timeout, whichever comes first. Every subscription is kept in a field so that Stop
 * can dispose them all, and Stop runs before each operation and again after a read.
 */
using Shiny;
using Shiny.BluetoothLE;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using xpulsar.Bluetooth.Models;
using xpulsar.BluetoothEvents;
using xpulsar.Droid.Shared.Bluetooth;
using xpulsar.DependencyServices;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Text;

[assembly: Dependency(typeof(BluetoothDiscoveryService))]
namespace xpulsar.Droid.Shared.Bluetooth
{
    using Device = global::Xamarin.Forms.Device;

    public partial class BluetoothDiscoveryService : IBluetoothDiscoveryService
    {
        public event DeviceFoundHandler OnDeviceFound;
        public event ValueRead OnValueRead;

        /// <summary>
        /// Shared by the scan callback, which runs on the main thread, and DiscoverDevices, which
        /// copies the set after its await, so both access it under a lock.
        /// </summary>
        private ISet<IPeripheral> peripherals = new HashSet<IPeripheral>();
        private IBleManager manager;
        /// <summary>
        /// Subscription handles for the scan and for each read step, held so that Stop can dispose
        /// every one of them.
        /// </summary>
        private IDisposable scanningDisposable;
        private IDisposable connectedDisposable;
        private IDisposable connectingDisposable;
        private IDisposable serviceDisposable;
        private IDisposable characteristicDisposable;
        private IDisposable readDisposable;
        private IDisposable readDescriptorDisposable;
        private IDisposable characteristicDescriptorDisposable;
        /// <summary>
        /// Set by ReadCharacteristic before it connects, and read later by OnConnected and
        /// OnGetCharacteristic, so each new call replaces the previous call's targets.
        /// </summary>
        private Guid knownService;
        private Guid[] knownCharacteristic;
        private string valueType;
        /// <summary>
        /// Completed either by the read task or by the timeout, and awaited by ReadCharacteristic.
        /// </summary>
        private TaskCompletionSource<bool> valueReadTask;
        /// <summary>
        /// Reset to empty at the start of each read, so a read that times out or fails returns an
        /// empty string.
        /// </summary>
        private string readValue;

        public BluetoothDiscoveryService()
        {
            manager = ShinyHost.Resolve<IBleManager>();
        }

        public async Task<IList<IPeripheral>> DiscoverDevices(BluetoothCharacteristic characteristic)
        {
            log.Debug($"Will start discovering devices");

            // Any scan already running is stopped and its subscriptions are disposed before a new
            // scan subscription replaces scanningDisposable.
            if (manager.IsScanning)
                Stop();

            TaskCompletionSource<bool> taskCompletion = new TaskCompletionSource<bool>();
            using (CancellationTokenSource timeoutCancellation = new CancellationTokenSource(5000))
            {
                // This timeout callback is the only thing that completes taskCompletion, so the
                // method always waits the full five seconds before returning.
                timeoutCancellation.Token.Register(() =>
                {
                    log.Debug($"Stopping discovering devices as timeout occured");
                    Stop();
                    taskCompletion.SetResult(true);
                }, false);

                scanningDisposable = manager.ScanForUniquePeripherals().Subscribe(scanResult =>
                {
                    log.Debug($"Found a device `{scanResult.Name}`; uuid: {scanResult.Uuid}");

                    // Nameless devices are skipped because duplicates are detected by name.
                    if (!String.IsNullOrEmpty(scanResult.Name))
                    {
                        try
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                lock (peripherals)
                                {
                                    // Two devices whose names differ only in letter case count as
                                    // one device, and the first one seen is kept.
                                    if (peripherals.Any(p => p.Name.Equals(scanResult.Name, StringComparison.OrdinalIgnoreCase)))
                                        return;

                                    OnDeviceFound?.Invoke(this, new NewDeviceFoundEventArgs(scanResult));

                                    peripherals.Add(scanResult);
                                }
                            });
                        }
                        catch (Exception e)
                        {
                            var error = e.ToString();
                        }
                    }
                });

                bool completed = await taskCompletion.Task;

                lock (peripherals)
                {
                    // A copy is taken under the lock, so later additions do not change the list
                    // that was returned.
                    return peripherals.ToList();
                }
            }
        }

        public async Task<string> ReadCharacteristic(IPeripheral peripheral, BluetoothCharacteristic characteristic)
        {
            Stopwatch sw = new Stopwatch();

            log.Debug($"Will try to read characteristic {String.Join("; ", characteristic.Characteristics)} from service {characteristic.Service}");
            readValue = String.Empty;

            // Ends any scan and any earlier read's subscriptions before the shared fields are
            // overwritten.
            Stop();

            knownService = characteristic.Service;
            knownCharacteristic = characteristic.Characteristics.ToArray();
            valueType = characteristic.ValueType;
            valueReadTask = new TaskCompletionSource<bool>();

            using (CancellationTokenSource timeoutCancellation = new CancellationTokenSource(5000))
            {
                // If nothing completes the read within 5000 ms, this callback stops everything and
                // completes the task with true, and readValue is returned unchanged.
                timeoutCancellation.Token.Register(() =>
                {
                    log.Debug($"Stopping discovering devices as timeout occured");
                    Stop();
                    valueReadTask.SetResult(true);
                }, false);

                sw.Start();
                Device.BeginInvokeOnMainThread(() =>
                {
                    var config = new ConnectionConfig()
                    {
                        AndroidConnectionPriority = ConnectionPriority.LowPower,
                        AutoConnect = false
                    };

                    log.Debug($"Config used to connect with device: AndroidConnectionPriority:{config.AndroidConnectionPriority}, AutoConnect:{config.AutoConnect}");

                    // Errors from the connection are only logged and do not complete
                    // valueReadTask, so a failed connect ends only through the timeout.
                    connectingDisposable = peripheral.ConnectWait(config)
                        .Subscribe(OnConnected, error => HandleError("ConnectWait", error));
                });

                bool completed = await valueReadTask.Task;
                sw.Stop();
                // Disposes the whole connect-and-read subscription chain once a result or the
                // timeout has arrived.
                Stop();

                log.Debug($"Reading vlaue from device took {sw.Elapsed} ({sw.ElapsedMilliseconds} ms)");

                // Holds UTF-8 text, a decimal integer string, or empty if no value was read.
                return readValue;
            }
        }

        /// <summary>
        /// Stops a running scan and disposes all subscriptions, including those of a
        /// connect-and-read.
        /// </summary>
        public void Stop()
        {
            if (manager.IsScanning)
            {
                log.Debug("Stopping device discovery...");

                manager?.StopScan();
            }
            scanningDisposable?.Dispose();
            connectedDisposable?.Dispose();
            connectingDisposable?.Dispose();
            serviceDisposable?.Dispose();
            characteristicDisposable?.Dispose();
            readDisposable?.Dispose();
            readDescriptorDisposable?.Dispose();
            characteristicDescriptorDisposable?.Dispose();
        }

        void OnConnected(IPeripheral peripheral)
        {
            log.Debug($"Connected to device `{peripheral.Name}`; uuid: {peripheral.Uuid}");

            // Uses the service and characteristic ids stored by ReadCharacteristic, and each
            // characteristic that is emitted is handled by OnGetCharacteristic.
            serviceDisposable = peripheral.GetKnownCharacteristics(knownService, knownCharacteristic)
                .Subscribe(OnGetCharacteristic, error => HandleError("GetKnownCharacteristics", error));

            connectingDisposable?.Dispose();
        }

        void OnGetCharacteristic(IGattCharacteristic gattCharacteristic)
        {
            log.Debug($"Got characteristic {gattCharacteristic.Uuid} for service {gattCharacteristic.Service.Uuid}");
            // A characteristic that cannot be read is only logged, leaving the read to end through
            // the timeout.
            if (gattCharacteristic.CanRead())
            {
                // Descriptors are read only for logging and do not affect readValue.
                characteristicDescriptorDisposable = gattCharacteristic.DiscoverDescriptors()
                    .Subscribe(OnDescriptorFound);

                Task.Run(async () =>
                {
                    var result = await gattCharacteristic.Read();

                    if (valueType == "string")
                    {
                        readValue = Encoding.UTF8.GetString((byte[])result.Data);
                        log.Debug("Read `string` characteristic is: " + readValue);
                    }
                    else if (valueType == "number")
                    {
                        // The bytes are joined into one hex number with the first byte most
                        // significant. For example, {0x01, 0x2C} gives "0x012C" and then 300.
                        // Convert.ToInt32 with base 16 accepts the "0x" prefix, reads "0xFFFFFFFF"
                        // as -1, and throws OverflowException for more than four bytes.
                        string hexVal = "0x" + BitConverter.ToString(result.Data).Replace("-", string.Empty);
                        int intVal = Convert.ToInt32(hexVal, 16);
                        readValue = intVal.ToString();
                        OnValueRead?.Invoke(new ValueReadArguments(intVal));
                        log.Debug($"Read `number` characteristic is: 0x{hexVal} or {intVal}");
                    }
                    else
                    {
                        // Any valueType other than "string" or "number" completes the task with
                        // false and leaves readValue empty.
                        valueReadTask.SetResult(false);
                        return;
                    }
                    
                    valueReadTask.SetResult(true);
                });
            }
            else
            {
                log.Error($"Cannot read characteristic {gattCharacteristic.Uuid} for service {gattCharacteristic.Service.Uuid}");
            }
            characteristicDisposable?.Dispose();
        }

        void OnDescriptorFound(IGattDescriptor descriptor)
        {
            readDescriptorDisposable = descriptor.Read().Subscribe(OnDescriptorRead);
            characteristicDescriptorDisposable?.Dispose();
        }

        void OnDescriptorRead(DescriptorGattResult result)
        {
            // The descriptor bytes are decoded as UTF-8 only to produce the log line.
            string s = System.Text.Encoding.UTF8.GetString(result.Data);
            log.Debug("Read characteristic descriptor: " + s);

            readDescriptorDisposable?.Dispose();
        }

        void HandleError(string step, Exception exception)
        {
            // This only logs the error; it does not complete valueReadTask, so ReadCharacteristic
            // still ends by timeout.
            log.Error($"An error occured during step '{step}':\n\t{exception}");
        }
    }
}
