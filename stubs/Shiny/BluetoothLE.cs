// Stand-in for Shiny.BluetoothLE: a scan reads device names from the console, and a connected device the value it gives.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using StandIn;

namespace Shiny.BluetoothLE
{
    public enum ConnectionPriority
    {
        LowPower
    }

    public class ConnectionConfig
    {
        public ConnectionPriority AndroidConnectionPriority { get; set; }
        public bool AutoConnect { get; set; }
    }

    public class AdvertisementData
    {
        internal AdvertisementData(string localName)
        {
            LocalName = localName;
        }

        public string LocalName { get; }
    }

    public class ScanResult
    {
        internal ScanResult(IPeripheral peripheral)
        {
            Peripheral = peripheral;
            AdvertisementData = new AdvertisementData(peripheral.Name);
        }

        public IPeripheral Peripheral { get; }
        public AdvertisementData AdvertisementData { get; }
    }

    public class CharacteristicGattResult
    {
        internal CharacteristicGattResult(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }

    public class DescriptorGattResult
    {
        internal DescriptorGattResult(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }

    public interface IBleManager
    {
        bool IsScanning { get; }
        IObservable<ScanResult> Scan();
        void StopScan();
        IObservable<IPeripheral> GetKnownPeripheral(Guid peripheralUuid);
    }

    public interface IPeripheral
    {
        string Name { get; }
        Guid Uuid { get; }
        IObservable<IPeripheral> ConnectWait(ConnectionConfig config = null);
        IObservable<IGattService> GetKnownService(Guid serviceUuid);
        IObservable<IGattCharacteristic> GetKnownCharacteristics(Guid serviceUuid, params Guid[] characteristicUuids);
    }

    public interface IGattService
    {
        Guid Uuid { get; }
        IObservable<IGattCharacteristic> GetKnownCharacteristics(params Guid[] characteristicUuids);
    }

    public interface IGattCharacteristic
    {
        Guid Uuid { get; }
        IGattService Service { get; }
        bool CanRead();
        IObservable<CharacteristicGattResult> Read();
        IObservable<IGattDescriptor> DiscoverDescriptors();
    }

    public interface IGattDescriptor
    {
        IObservable<DescriptorGattResult> Read();
    }

    public static class BleManagerExtensions
    {
        /// <summary>Each peripheral once, however often it advertises.</summary>
        public static IObservable<IPeripheral> ScanForUniquePeripherals(this IBleManager manager)
        {
            return manager.Scan().Select(result => result.Peripheral).Distinct(peripheral => peripheral.Uuid);
        }
    }

    /// <summary>
    /// A scan asks the console, in the background as a radio scan finds devices, for the names of
    /// the devices in range, one a line, until an empty answer or the scan is stopped; a device's
    /// uuid is made from its name, so the same name is the same device.
    /// </summary>
    sealed class ConsoleBleManager : IBleManager
    {
        readonly ConcurrentDictionary<Guid, ConsolePeripheral> _known = new ConcurrentDictionary<Guid, ConsolePeripheral>();
        volatile bool _scanning;
        System.Threading.CancellationTokenSource _stop;

        public bool IsScanning => _scanning;

        public IObservable<ScanResult> Scan()
        {
            // As a radio scan, the devices are found in the background while the scanner goes on.
            return Observable.Create<ScanResult>(observer => {
                _scanning = true;
                var stop = new System.Threading.CancellationTokenSource();
                _stop = stop;
                System.Threading.Tasks.Task.Run(() => {
                    while (_scanning && !stop.IsCancellationRequested) {
                        var name = StandInConsole.Ask("Bluetooth scan: name of a device in range (empty ends the scan):", stop.Token)?.Trim();
                        if (string.IsNullOrEmpty(name))
                            break;
                        var uuid = UuidOf(name);
                        observer.OnNext(new ScanResult(_known.GetOrAdd(uuid, _ => new ConsolePeripheral(name, uuid))));
                    }
                    _scanning = false;
                    observer.OnCompleted();
                });
                return Disposable.Create(() => StopScan());
            });
        }

        public void StopScan()
        {
            _scanning = false;
            _stop?.Cancel();
        }

        public IObservable<IPeripheral> GetKnownPeripheral(Guid peripheralUuid)
        {
            return _known.TryGetValue(peripheralUuid, out ConsolePeripheral peripheral)
                ? Observable.Return<IPeripheral>(peripheral)
                : Observable.Empty<IPeripheral>();
        }

        static Guid UuidOf(string name)
        {
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(name)));
        }
    }

    /// <summary>
    /// On connecting, the device's reading is asked on the console: text, or "0x" and hex bytes
    /// (big-endian, as a number is sent). Each characteristic of it reads that value; an empty
    /// answer leaves nothing to read.
    /// </summary>
    sealed class ConsolePeripheral : IPeripheral
    {
        byte[] _value;

        public ConsolePeripheral(string name, Guid uuid)
        {
            Name = name;
            Uuid = uuid;
        }

        public string Name { get; }
        public Guid Uuid { get; }
        internal byte[] Value => _value;

        /// <summary>
        /// This stub ignores config. In Shiny, config sets auto-connect and, on Android, the
        /// connection priority.
        /// </summary>
        public IObservable<IPeripheral> ConnectWait(ConnectionConfig config = null)
        {
            return Observable.Create<IPeripheral>(observer => {
                _value = Parse(StandInConsole.Ask($"Bluetooth: {Name} connected; value it gives when read (text, or 0x and hex bytes; empty: none):"));
                observer.OnNext(this);
                observer.OnCompleted();
                return Disposable.Empty;
            });
        }

        public IObservable<IGattService> GetKnownService(Guid serviceUuid)
        {
            // This stub gives a service for any uuid, whatever the device offers. Shiny looks the
            // service up among those the connected device reports.
            return Observable.Return<IGattService>(new ConsoleGattService(this, serviceUuid));
        }

        public IObservable<IGattCharacteristic> GetKnownCharacteristics(Guid serviceUuid, params Guid[] characteristicUuids)
        {
            return new ConsoleGattService(this, serviceUuid).GetKnownCharacteristics(characteristicUuids);
        }

        static byte[] Parse(string answer)
        {
            answer = answer?.Trim();
            if (string.IsNullOrEmpty(answer))
                return null;
            if (answer.StartsWith("0x", StringComparison.OrdinalIgnoreCase) && answer.Length > 2
                && answer.Skip(2).All(Uri.IsHexDigit)) {
                var hex = answer.Substring(2);
                if (hex.Length % 2 == 1)
                    hex = "0" + hex;
                return Convert.FromHexString(hex);
            }
            return Encoding.UTF8.GetBytes(answer);
        }
    }

    sealed class ConsoleGattService : IGattService
    {
        readonly ConsolePeripheral _peripheral;

        public ConsoleGattService(ConsolePeripheral peripheral, Guid uuid)
        {
            _peripheral = peripheral;
            Uuid = uuid;
        }

        public Guid Uuid { get; }

        public IObservable<IGattCharacteristic> GetKnownCharacteristics(params Guid[] characteristicUuids)
        {
            return characteristicUuids.Select(uuid => (IGattCharacteristic)new ConsoleGattCharacteristic(_peripheral, this, uuid)).ToObservable();
        }
    }

    sealed class ConsoleGattCharacteristic : IGattCharacteristic
    {
        readonly ConsolePeripheral _peripheral;

        public ConsoleGattCharacteristic(ConsolePeripheral peripheral, IGattService service, Guid uuid)
        {
            _peripheral = peripheral;
            Service = service;
            Uuid = uuid;
        }

        public Guid Uuid { get; }
        public IGattService Service { get; }

        public bool CanRead()
        {
            // Here readability depends only on whether a value was typed when the device
            // connected, and is the same for every characteristic. Shiny's CanRead checks the
            // characteristic's Read property.
            return _peripheral.Value != null;
        }

        public IObservable<CharacteristicGattResult> Read()
        {
            var value = _peripheral.Value;
            return value == null
                ? Observable.Throw<CharacteristicGattResult>(new InvalidOperationException($"{_peripheral.Name}: characteristic {Uuid} cannot be read"))
                : Observable.Return(new CharacteristicGattResult(value));
        }

        /// <summary>The stand-in device's characteristics carry no descriptors.</summary>
        public IObservable<IGattDescriptor> DiscoverDescriptors()
        {
            return Observable.Empty<IGattDescriptor>();
        }
    }
}
