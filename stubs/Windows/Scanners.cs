// Stand-in for the Windows Runtime API (Windows.Devices.PointOfService): barcode scanners and
// magnetic stripe readers over the stand-in's devices. A claimed, enabled scanner reads the shell's
// "scan" labels; a claimed, enabled reader reads its "swipe" cards: a bank card (track 1
// %B<account>^... or track 2 ;<account>=...), a driver's licence in the AAMVA track layout, or
// vendor-specific data.
using System;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using Windows.Devices;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Devices.PointOfService
{
    [Flags]
    public enum PosConnectionTypes : uint { Local = 1, IP = 2, Bluetooth = 4, All = 0xFFFFFFFF }

    public enum BarcodeScannerStatus { Online = 0, Off = 1, Offline = 2, OffOrOffline = 3, Extended = 4 }
    public enum MagneticStripeReaderStatus { Unauthenticated = 0, Authenticated = 1, Extended = 2 }

    public sealed class BarcodeScanner
    {
        readonly Device device;
        BarcodeScanner(Device device) { this.device = device; lock (DeviceHub.Sync) device.Opened.Add(this); }

        public string DeviceId => device.Id;
        public string VideoDeviceId => device.VideoDeviceId;
        public event TypedEventHandler<BarcodeScanner, BarcodeScannerStatusUpdatedEventArgs> StatusUpdated;

        public static string GetDeviceSelector() => DeviceHub.Selector("BarcodeScanner");
        /// <summary>
        /// In this stub the connection types are ignored and the same selector is returned for
        /// every value, unlike Windows, which limits the selector to scanners with those connection
        /// types.
        /// </summary>
        public static string GetDeviceSelector(PosConnectionTypes connectionTypes) => GetDeviceSelector();

        public static IAsyncOperation<BarcodeScanner> FromIdAsync(string deviceId) =>
            AsyncOperation<BarcodeScanner>.Run(() => DeviceHub.Find(deviceId, "BarcodeScanner") is Device d ? new BarcodeScanner(d) : null);

        public IAsyncOperation<ClaimedBarcodeScanner> ClaimScannerAsync() =>
            AsyncOperation<ClaimedBarcodeScanner>.Run(() => device.Claim(new ClaimedBarcodeScanner()));

        internal void RaiseStatus(string status, uint extended) => StatusUpdated?.Invoke(this,
            new BarcodeScannerStatusUpdatedEventArgs { Status = Enum.Parse<BarcodeScannerStatus>(status, true), ExtendedStatus = extended });
    }

    public sealed class ClaimedBarcodeScanner : DeviceClaim, IDisposable
    {
        public bool IsDecodeDataEnabled { get; set; }
        public event EventHandler<ClaimedBarcodeScanner> ReleaseDeviceRequested;
        public event TypedEventHandler<ClaimedBarcodeScanner, BarcodeScannerDataReceivedEventArgs> DataReceived;

        public IAsyncAction EnableAsync() => (IAsyncAction)Enable();
        public void RetainDevice() => retained = true;
        /// <summary>
        /// In this stub the software trigger does nothing and completes at once; reads arrive only
        /// from the shell's scan lines, unlike Windows, where this call starts a read on scanners
        /// that support a software trigger.
        /// </summary>
        public IAsyncAction StartSoftwareTriggerAsync() => AsyncOperation<bool>.FromResult(true);
        public void Dispose() => Lose();
        internal override void RaiseReleaseDeviceRequested() => ReleaseDeviceRequested?.Invoke(this, this);

        internal void Scan(string label, uint symbology)
        {
            byte[] data = Encoding.UTF8.GetBytes(label);
            DataReceived?.Invoke(this, new BarcodeScannerDataReceivedEventArgs
            {
                Report = new BarcodeScannerReport
                {
                    ScanData = data.AsBuffer(),
                    ScanDataLabel = (IsDecodeDataEnabled ? data : new byte[0]).AsBuffer(),
                    ScanDataType = symbology,
                }
            });
        }
    }

    public sealed class BarcodeScannerReport
    {
        public IBuffer ScanData { get; internal set; }
        public IBuffer ScanDataLabel { get; internal set; }
        public uint ScanDataType { get; internal set; }
    }

    public sealed class BarcodeScannerDataReceivedEventArgs { public BarcodeScannerReport Report { get; internal set; } }

    public sealed class BarcodeScannerStatusUpdatedEventArgs
    {
        public BarcodeScannerStatus Status { get; internal set; }
        public uint ExtendedStatus { get; internal set; }
    }

    public sealed class MagneticStripeReader
    {
        readonly Device device;
        MagneticStripeReader(Device device) { this.device = device; lock (DeviceHub.Sync) device.Opened.Add(this); }

        public string DeviceId => device.Id;
        public event TypedEventHandler<MagneticStripeReader, MagneticStripeReaderStatusUpdatedEventArgs> StatusUpdated;

        /// <summary>
        /// As with the barcode scanner, the connection types are ignored in this stub, unlike
        /// Windows, which filters the readers by connection type.
        /// </summary>
        public static string GetDeviceSelector(PosConnectionTypes connectionTypes) => DeviceHub.Selector("MagneticStripeReader");

        public static IAsyncOperation<MagneticStripeReader> FromIdAsync(string deviceId) =>
            AsyncOperation<MagneticStripeReader>.Run(() => DeviceHub.Find(deviceId, "MagneticStripeReader") is Device d ? new MagneticStripeReader(d) : null);

        public IAsyncOperation<ClaimedMagneticStripeReader> ClaimReaderAsync() =>
            AsyncOperation<ClaimedMagneticStripeReader>.Run(() => device.Claim(new ClaimedMagneticStripeReader()));

        internal void RaiseStatus(string status, uint extended) => StatusUpdated?.Invoke(this,
            new MagneticStripeReaderStatusUpdatedEventArgs { Status = Enum.Parse<MagneticStripeReaderStatus>(status, true), ExtendedStatus = extended });
    }

    public sealed class ClaimedMagneticStripeReader : DeviceClaim, IDisposable
    {
        public bool IsDecodeDataEnabled { get; set; }
        public event EventHandler<ClaimedMagneticStripeReader> ReleaseDeviceRequested;
        public event TypedEventHandler<ClaimedMagneticStripeReader, MagneticStripeReaderBankCardDataReceivedEventArgs> BankCardDataReceived;
        public event TypedEventHandler<ClaimedMagneticStripeReader, MagneticStripeReaderAamvaCardDataReceivedEventArgs> AamvaCardDataReceived;
        public event TypedEventHandler<ClaimedMagneticStripeReader, MagneticStripeReaderVendorSpecificCardDataReceivedEventArgs> VendorSpecificDataReceived;

        public IAsyncAction EnableAsync() => (IAsyncAction)Enable();
        public void RetainDevice() => retained = true;
        public void Dispose() => Lose();
        internal override void RaiseReleaseDeviceRequested() => ReleaseDeviceRequested?.Invoke(this, this);

        internal void Swipe(string track1, string track2, string track3, string track4)
        {
            var report = new MagneticStripeReaderReport
            {
                Track1 = new MagneticStripeReaderTrackData(track1), Track2 = new MagneticStripeReaderTrackData(track2),
                Track3 = new MagneticStripeReaderTrackData(track3), Track4 = new MagneticStripeReaderTrackData(track4),
            };
            if (track1.StartsWith("%B") && track1.Contains('^'))
                BankCardDataReceived?.Invoke(this, new MagneticStripeReaderBankCardDataReceivedEventArgs { Report = report, AccountNumber = track1.Substring(2, track1.IndexOf('^') - 2) });
            else if (track1.StartsWith("%") && track1.Split('^').Length > 2 && track1.Split('^')[1].Contains('$') && track2.Length > 7 && track2.Contains('='))
            {
                // AAMVA: track 1 %<state><city>^<surname>$<first name>$...^; track 2 ;<IIN(6)><licence number>=...;
                // track 3 carries the eye colour at its fixed place after the height, weight and hair colour.
                string[] name = track1.Split('^')[1].Split('$');
                AamvaCardDataReceived?.Invoke(this, new MagneticStripeReaderAamvaCardDataReceivedEventArgs
                {
                    Report = report,
                    Surname = name[0],
                    FirstName = name.Length > 1 ? name[1] : "",
                    LicenseNumber = track2.Substring(7, track2.IndexOf('=') - 7),
                    EyeColor = track3.Length >= 43 ? track3.Substring(40, 3) : "",
                });
            }
            else if (track2.StartsWith(";") && track2.Contains('='))
                BankCardDataReceived?.Invoke(this, new MagneticStripeReaderBankCardDataReceivedEventArgs { Report = report, AccountNumber = track2.Substring(1, track2.IndexOf('=') - 1) });
            else VendorSpecificDataReceived?.Invoke(this, new MagneticStripeReaderVendorSpecificCardDataReceivedEventArgs { Report = report });
        }
    }

    public sealed class MagneticStripeReaderTrackData
    {
        internal MagneticStripeReaderTrackData(string data) { Data = Encoding.UTF8.GetBytes(data).AsBuffer(); }
        public IBuffer Data { get; }
    }

    public sealed class MagneticStripeReaderReport
    {
        public MagneticStripeReaderTrackData Track1 { get; internal set; }
        public MagneticStripeReaderTrackData Track2 { get; internal set; }
        public MagneticStripeReaderTrackData Track3 { get; internal set; }
        public MagneticStripeReaderTrackData Track4 { get; internal set; }
    }

    public sealed class MagneticStripeReaderVendorSpecificCardDataReceivedEventArgs { public MagneticStripeReaderReport Report { get; internal set; } }

    public sealed class MagneticStripeReaderBankCardDataReceivedEventArgs
    {
        public MagneticStripeReaderReport Report { get; internal set; }
        public string AccountNumber { get; internal set; }
    }

    public sealed class MagneticStripeReaderAamvaCardDataReceivedEventArgs
    {
        public MagneticStripeReaderReport Report { get; internal set; }
        public string FirstName { get; internal set; }
        public string Surname { get; internal set; }
        public string EyeColor { get; internal set; }
        public string LicenseNumber { get; internal set; }
    }

    public sealed class MagneticStripeReaderStatusUpdatedEventArgs
    {
        public MagneticStripeReaderStatus Status { get; internal set; }
        public uint ExtendedStatus { get; internal set; }
    }
}
