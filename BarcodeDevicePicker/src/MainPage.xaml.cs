using System;
using Windows.UI.Xaml.Controls;
using Windows.Devices.PointOfService;
using Windows.Devices.Enumeration;
using Windows.Storage.Streams;
using System.Threading.Tasks;
using Windows.UI.Xaml;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Core;

namespace Barcode_DevicePicker
{
    public sealed partial class MainPage : Page
    {
        private BarcodeScanner scanner = null;
        private ClaimedBarcodeScanner claimedScanner = null;

        public MainPage()
        {
            this.InitializeComponent();
            POSsetup();
        }

        /*
         * User device picker
         */
        private async Task<BarcodeScanner> GetBarcodeScanner()
        {
            /*
             * Create device picker and limit to barcode scanners.
             */
            var picker = new DevicePicker();
            // The selector limits the list to barcode scanners, so any chosen Id can be opened
            // with BarcodeScanner.FromIdAsync.
            picker.Filter.SupportedDeviceSelectors.Add(BarcodeScanner.GetDeviceSelector());

            DeviceInformation device;
            try
            {
                // PickSingleDeviceAsync returns null when the user dismisses the picker, so
                // device.Id then throws and the catch below reports it. The empty Rect gives the
                // picker no selection area to position itself against.
                device = await picker.PickSingleDeviceAsync(new Windows.Foundation.Rect());
                scanner = await BarcodeScanner.FromIdAsync(device.Id);
            }
            catch (NullReferenceException e) { 
                txtStatus.Text = "Error getting device: " + e.ToString();
            }
            // If the pick or open fails, this returns whatever the field already held, which is
            // null on the first run.
            return scanner;

        }

        private async void POSsetup()
        {
            /*
             * Open the Device Picker to find and create the BarcodeScanner device.
             */
            scanner = await GetBarcodeScanner();

            // A null scanner here means nothing was picked or opened, so there is nothing to
            // claim.
            if (scanner != null) { 
                txtStatus.Text = "Scanner Device Found: " + scanner.DeviceId;
                /*
                 * Claim the scanner for exclusive use and enables it to receive data events.
                 */
                claimedScanner = await scanner.ClaimScannerAsync();
                // ClaimScannerAsync yields null when another app holds exclusive use, so no
                // handlers are attached in that case.
                if (claimedScanner != null)
                {
                /*
                 * It is always a good idea to have a release device requested event handler. If this event is not handled, there are chances of another
                 * app can claim ownership of the barcode scanner.
                 */
                scanner.StatusUpdated += Scanner_StatusUpdated;
                claimedScanner.ReleaseDeviceRequested += ClaimedScanner_ReleaseDeviceRequested;
                claimedScanner.DataReceived += ClaimedScanner_DataReceived;
                /*
                 * Enable the barcode decoded data events
                 * Barcode scanner needs to be enabled to receive trigger, data events, etc
                 */
                claimedScanner.IsDecodeDataEnabled = true;
                // Enabling comes after the handlers are attached, so no status or data event
                // arrives before they are wired.
                await claimedScanner.EnableAsync();
                    txtStatus.Text = txtStatus.Text + " Claimed";
                }
                else
                    {
                    txtStatus.Text = "Claim scanner failed";
                    }
            }
            else {
                // This appends, so any picker error text stays visible ahead of this note.
                txtStatus.Text = txtStatus.Text + " Scanner not found";
            }
        }

        private async void Scanner_StatusUpdated(BarcodeScanner sender, BarcodeScannerStatusUpdatedEventArgs args)
        {
            // Status values are copied out before the dispatch, so the lambda needs nothing from
            // args.
            var bcStatus = args.Status;
            var bcEXStatus = args.ExtendedStatus;
            // Scanner events arrive off the UI thread, so the TextBox is only touched through the
            // Dispatcher.
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
                () =>
                {
                    txtStatus.Text = "Status: " + bcStatus.ToString() + " " + bcEXStatus.ToString();
                });
        }

        private async void ClaimedScanner_DataReceived(ClaimedBarcodeScanner sender, BarcodeScannerDataReceivedEventArgs args)
        {
            /*
             * Read the decoded string labels label
             */
            DataReader reader = DataReader.FromBuffer(args.Report.ScanDataLabel);
            // ReadString is given the whole buffer length, so the entire label is read in one
            // call.
            string stringDataLabel = reader.ReadString(args.Report.ScanDataLabel.Length);

            /*
             * Read the decoded string data
             */
            reader = DataReader.FromBuffer(args.Report.ScanData);
            string stringData = reader.ReadString(args.Report.ScanData.Length);

            /*
             * Read the decoded barcode type
             */
            string stringDataType = args.Report.ScanDataType.ToString();

            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
                () =>
                {
                    // Each scan adds three list rows in a fixed order: label, data, then
                    // symbology.
                    lstItems.Items.Add(stringDataLabel);
                    lstItems.Items.Add(stringData);
                    lstItems.Items.Add(stringDataType);
                });
        }

        /*
         * It is always a good idea to have a release device requested event handler. If this event is not handled, there are chances of another
         * app can claim ownership of the barcode scanner.
         */
        private async void ClaimedScanner_ReleaseDeviceRequested(object sender, ClaimedBarcodeScanner e)
        {
            // always retain the device since this sample runs in the background and does not know when the user is navigating to other apps.
            e.RetainDevice();

            // The retain device requests may not be respected if users claim exclusive access to another barcode scanner.
            // If the app fails to claim the barcode scanner after the retain, ClaimedBarcodeScanner object becomes disposed.

            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
                () =>
                {
                    // This text replaces the earlier status, so the claim result is no longer
                    // shown.
                    txtStatus.Text = "Event ReleaseDeviceRequested received. Retaining the barcode scanner.";
                });
        }

        private void btnShowPicker_Click(object sender, RoutedEventArgs e)
        {
            // Each click releases the scanner claimed so far and runs the full pick, claim and
            // enable sequence again.
            claimedScanner?.Dispose();
            if (scanner != null) scanner.StatusUpdated -= Scanner_StatusUpdated;
            POSsetup();
        }
    }
}
