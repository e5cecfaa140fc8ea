using System;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Media.Capture;
using Windows.Storage.Streams;
using Windows.System.Display;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.Devices.Enumeration;
using Windows.Devices.PointOfService;

namespace WebCAMScanner_DevicePicker
{
    public sealed partial class MainPage : Page
    {
        private BarcodeScanner scanner = null;
        private ClaimedBarcodeScanner claimedScanner = null;
        private MediaCapture mediaCapture;
        private DisplayRequest displayRequest = new DisplayRequest();
        public MainPage()
        {
            this.InitializeComponent();
            POSSetup();
        }
        private async Task<BarcodeScanner> GetBarcodeScanner()
        {
            // Open Device Picker to enumerate connected UnifiedPOS Barcode Scanner devices.
            DevicePicker selectBarcodeScannerPicker = new DevicePicker();
            selectBarcodeScannerPicker.Filter.SupportedDeviceSelectors.Add(BarcodeScanner.GetDeviceSelector());
            Rect rect = new Rect();
            // PickSingleDeviceAsync returns null when the picker is dismissed, so info.Id below
            // throws and the catch leaves scanner unchanged.
            DeviceInformation info = await selectBarcodeScannerPicker.PickSingleDeviceAsync(rect);
            try
            {
                // After a Single BarcodeScanner device is found, BarcodeScanner.FromIdAsync() to get the scanner object.
                this.scanner = await BarcodeScanner.FromIdAsync(info.Id);

            }
            catch (NullReferenceException e)
            {
                this.txtStatus.Text = "Error getting device: " + e.ToString();
            }
            // If the pick fails, this still returns whatever scanner was set by an earlier call,
            // so a second run can reuse the old device.
            return this.scanner;
        }

        /// <summary>
        /// Runs from the constructor and again on every button click, after the click has released
        /// the earlier claim; each run claims again and adds the event handlers again.
        /// </summary>
        private async void POSSetup()
        {
            this.scanner = await GetBarcodeScanner();
            if (this.scanner != null)
            {
                this.txtStatus.Text = "Scanner found";

                // Claim the scanner.
                this.claimedScanner = await this.scanner.ClaimScannerAsync();
                if (this.claimedScanner != null)
                {
                    //// Register a event handler for Barcode Scanner.
                    this.scanner.StatusUpdated += Scanner_StatusUpdated;
                    //// Register for the events and enable the counter.
                    this.claimedScanner.RetainDevice();
                    this.claimedScanner.DataReceived += ClaimedScanner_DataReceived;
                    // Without decode enabled, ScanDataLabel carries no decoded text for the list.
                    this.claimedScanner.IsDecodeDataEnabled = true;
                    // The claimed scanner has to be enabled before it raises DataReceived.
                    await claimedScanner.EnableAsync();
                    // Check device for a UVC video generator device and create MediaCapture               
                    if (!string.IsNullOrEmpty(this.scanner.VideoDeviceId))
                    {
                        await this.StartMediaCaptureAsync(this.scanner.VideoDeviceId);
                    }

                    // This replaces any camera error written during StartMediaCaptureAsync.
                    this.txtStatus.Text = "Scanner claimed";
                }
                else
                {
                    this.txtStatus.Text = "Claim scanner failed";
                }
            }
            else
            {
                // Appends so that an error from GetBarcodeScanner stays visible.
                this.txtStatus.Text += " Scanner not found";
            }
        }

        /// <summary>
        /// StatusUpdated Event handler for Barcode Scanner
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private async void Scanner_StatusUpdated(BarcodeScanner sender, BarcodeScannerStatusUpdatedEventArgs args)
        {

            uint bcEXStatus = args.ExtendedStatus;
            BarcodeScannerStatus bcStatus = args.Status;
            
            // StatusUpdated can be raised off the UI thread, so the text box is only touched
            // through the dispatcher. The status values are copied into locals before the hop.
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            { this.txtStatus.Text = "Scanner status: " + bcStatus.ToString() + " " + bcEXStatus.ToString(); });
        }

        /// <summary>
        /// DataReceived event handler for Claimed Barcode Scanner
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private async void ClaimedScanner_DataReceived(ClaimedBarcodeScanner sender, BarcodeScannerDataReceivedEventArgs args)
        {
            // Convert the barcode data to string
            DataReader barcodeDataLabel = DataReader.FromBuffer(args.Report.ScanDataLabel);
            // ScanDataLabel holds the decoded label bytes; reading its full Length turns the whole
            // label into one string, using the reader's default UTF-8 encoding.
            string stringDataLabel = barcodeDataLabel.ReadString(args.Report.ScanDataLabel.Length);

            // Display the data received and decoded 
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                this.lstItems.Items.Add(stringDataLabel);
            });
        }
        private async Task StartMediaCaptureAsync(string videoDeviceId)
        {
            // A capture started by an earlier setup is disposed first, so it lets the camera go.
            this.mediaCapture?.Dispose();
            this.mediaCapture = new MediaCapture();
            this.mediaCapture.Failed += this.MediaCapture_Failed;
            var settings = new MediaCaptureInitializationSettings
            {
                VideoDeviceId = videoDeviceId,
                StreamingCaptureMode = StreamingCaptureMode.Video
            };

            // Stays false on any init exception, so the capture object is disposed instead of
            // being shown.
            bool videoInitStatus = false;
            try
            {
                await this.mediaCapture.InitializeAsync(settings);
               
                videoInitStatus = true;
            }
            catch (UnauthorizedAccessException)
            {
                this.txtStatus.Text = "The app was denied access to the camera";
            }
            catch (Exception ex)
            {
                this.txtStatus.Text = "Failed to initialize the camera: " + ex.Message;
            }

            if (videoInitStatus)
            {
                //  If Video successful, activate Display Request and link to capture element to start capture     
                this.displayRequest.RequestActive();
                this.ceWEBCAM1.Source = this.mediaCapture;
                await this.mediaCapture.StartPreviewAsync();
            }
            else
            {
                //  No need to automatically reset the preview status.
                this.mediaCapture.Dispose();
                this.mediaCapture = null;
            }
            // start the scanner to begin camera preview
            await this.claimedScanner.StartSoftwareTriggerAsync();
        }

        /// <summary>
        /// Failed can be raised off the UI thread, so the text box is set through the dispatcher.
        /// </summary>
        private async void MediaCapture_Failed(MediaCapture sender, MediaCaptureFailedEventArgs errorEventArgs)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            { this.txtStatus.Text = "Media capture failed."; });

        }

        private void btnShowPicker_Click(object sender, RoutedEventArgs e)
        {
            // The scanner claimed so far is released before the next one is picked and claimed.
            this.claimedScanner?.Dispose();
            if (this.scanner != null) this.scanner.StatusUpdated -= Scanner_StatusUpdated;
            POSSetup();
        }
    }
}
