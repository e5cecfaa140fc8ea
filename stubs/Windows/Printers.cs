// Stand-in for the Windows Runtime API (Windows.Devices.PointOfService): receipt printers and cash
// drawers over the stand-in's devices. An executed job prints its lines, then "-- cut --", to the
// shell output as "printer <id>> line"; an opened drawer prints "drawer <id>> opened".
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Devices;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace Windows.Devices.PointOfService
{
    public sealed class PosPrinter : IDisposable
    {
        readonly Device device;
        PosPrinter(Device device) { this.device = device; }

        public string DeviceId => device.Id;

        public static string GetDeviceSelector() => DeviceHub.Selector("PosPrinter");

        public static IAsyncOperation<PosPrinter> FromIdAsync(string deviceId) =>
            AsyncOperation<PosPrinter>.Run(() => DeviceHub.Find(deviceId, "PosPrinter") is Device d ? new PosPrinter(d) : null);

        public IAsyncOperation<ClaimedPosPrinter> ClaimPrinterAsync() =>
            AsyncOperation<ClaimedPosPrinter>.Run(() => device.Claim(new ClaimedPosPrinter()));

        /// <summary>
        /// Dispose does nothing in this stub, so the object stays usable afterwards, unlike the
        /// real PosPrinter, which can no longer be used once it is closed.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class PosPrinterReleaseDeviceRequestedEventArgs { }

    public sealed class ClaimedPosPrinter : DeviceClaim, IDisposable
    {
        internal ClaimedPosPrinter() { Receipt = new ClaimedReceiptPrinter(this); }

        public ClaimedReceiptPrinter Receipt { get; }
        public event TypedEventHandler<ClaimedPosPrinter, PosPrinterReleaseDeviceRequestedEventArgs> ReleaseDeviceRequested;

        public IAsyncOperation<bool> EnableAsync() => Enable();
        public IAsyncOperation<bool> RetainDeviceAsync() => AsyncOperation<bool>.FromResult(retained = !IsLost);
        public void Dispose() => Lose();
        internal override void RaiseReleaseDeviceRequested() => ReleaseDeviceRequested?.Invoke(this, new PosPrinterReleaseDeviceRequestedEventArgs());
    }

    public sealed class ClaimedReceiptPrinter
    {
        readonly ClaimedPosPrinter printer;
        internal ClaimedReceiptPrinter(ClaimedPosPrinter printer) { this.printer = printer; }

        public ReceiptPrintJob CreateJob() => new ReceiptPrintJob(printer);
    }

    public sealed class ReceiptPrintJob
    {
        readonly ClaimedPosPrinter printer;
        readonly List<string> lines = new List<string>();
        internal ReceiptPrintJob(ClaimedPosPrinter printer) { this.printer = printer; }

        public void PrintLine(string data) => lines.Add(data);
        public void CutPaper() => lines.Add("-- cut --");

        /// <summary>Prints the job on the device; false when the printer is not claimed and enabled.</summary>
        public IAsyncOperation<bool> ExecuteAsync()
        {
            var operation = new AsyncOperation<bool>();
            if (printer.IsLost || !printer.IsEnabled) { operation.Complete(false); return operation; }
            string id = printer.Device.Id;
            Task.Run(() =>
            {
                foreach (string line in lines) Shell.WriteLine($"printer {id}> {line}");
                operation.Complete(true);
            });
            return operation;
        }
    }

    public sealed class CashDrawer : IDisposable
    {
        readonly Device device;
        CashDrawer(Device device) { this.device = device; }

        public string DeviceId => device.Id;

        public static string GetDeviceSelector() => DeviceHub.Selector("CashDrawer");

        public static IAsyncOperation<CashDrawer> FromIdAsync(string deviceId) =>
            AsyncOperation<CashDrawer>.Run(() => DeviceHub.Find(deviceId, "CashDrawer") is Device d ? new CashDrawer(d) : null);

        public IAsyncOperation<ClaimedCashDrawer> ClaimDrawerAsync() =>
            AsyncOperation<ClaimedCashDrawer>.Run(() => device.Claim(new ClaimedCashDrawer()));

        public void Dispose() { }
    }

    public sealed class ClaimedCashDrawer : DeviceClaim, IDisposable
    {
        public event TypedEventHandler<ClaimedCashDrawer, object> ReleaseDeviceRequested;

        public IAsyncOperation<bool> EnableAsync() => Enable();
        public IAsyncOperation<bool> RetainDeviceAsync() => AsyncOperation<bool>.FromResult(retained = !IsLost);
        public void Dispose() => Lose();
        internal override void RaiseReleaseDeviceRequested() => ReleaseDeviceRequested?.Invoke(this, null);

        /// <summary>Opens the drawer; false when it is not claimed and enabled.</summary>
        public IAsyncOperation<bool> OpenDrawerAsync()
        {
            var operation = new AsyncOperation<bool>();
            if (IsLost || !IsEnabled) { operation.Complete(false); return operation; }
            string id = Device.Id;
            Task.Run(() =>
            {
                Shell.WriteLine($"drawer {id}> opened");
                operation.Complete(true);
            });
            return operation;
        }
    }
}
