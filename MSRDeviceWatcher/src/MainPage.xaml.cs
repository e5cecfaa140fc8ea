using Windows.Devices.Enumeration;
using Windows.Devices.PointOfService;
using Windows.Foundation;
using Windows.Security.Cryptography;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace MSR_DeviceWatcher
{
    public sealed partial class MainPage : Page
    {
        MagneticStripeReader myMSR = null;
        ClaimedMagneticStripeReader myClaimedMSR = null;
        DeviceWatcher msrDevWatcher = null;

        public MainPage()
        {
            this.InitializeComponent();
            POSsetup();
        }

        private void POSsetup()
        {
            // The watcher covers every connection type, and Added fires for each reader already
            // present as well as for ones attached later.
            msrDevWatcher = DeviceInformation.CreateWatcher(MagneticStripeReader.GetDeviceSelector(PosConnectionTypes.All));
            msrDevWatcher.Added += MsrDevWatcher_Added;
            msrDevWatcher.Removed += MsrDevWatcher_Removed;
            msrDevWatcher.Start();
        }

        private async void MsrDevWatcher_Removed(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                // This only reports the removal; the claimed reader and its handlers stay as they
                // are.
                txtStatus.Text = "MSR Removed: " + args.Id;
            });
        }

        private async void MsrDevWatcher_Added(DeviceWatcher sender, DeviceInformation args)
        {
           // Watcher events arrive off the UI thread, so every control update goes through the
           // Dispatcher. This one runs at Low priority, so it may be shown after updates queued at
           // Normal.
           await Dispatcher.RunAsync(CoreDispatcherPriority.Low, () =>
           {
               txtStatus.Text = "Found MSR: " + args.Name + " | " + args.Id;
           });

            //Claim the specified Magnetic Stripe Reader.
            myMSR = await MagneticStripeReader.FromIdAsync(args.Id);

            if (myMSR != null)
            {
                // A claim can fail, for example when another app holds the reader, and then this
                // returns null.
                myClaimedMSR = await myMSR.ClaimReaderAsync();

                if (myClaimedMSR != null)
                {
                    // Handlers are attached only after a successful claim, so a failed claim
                    // leaves no subscriptions behind.
                    myMSR.StatusUpdated += MyMSR_StatusUpdated;
                    myClaimedMSR.ReleaseDeviceRequested += MyClaimedMSR_ReleaseDeviceRequested;
                    myClaimedMSR.VendorSpecificDataReceived += MyClaimedMSR_VendorSpecificDataReceived;
                    myClaimedMSR.BankCardDataReceived += MyClaimedMSR_BankCardDataReceived;
                    myClaimedMSR.AamvaCardDataReceived += MyClaimedMSR_AamvaCardDataReceived;

                    //Required
                    //Enable decoding data
                    //Must be called before EnableAsync.
                    /*  Call EnabledAsync to enable the device
                        When the device is enabled, it will begin generating DataReceived events as soon as it has any event data to deliver.
                        The ReleaseDeviceRequested event may also be received at any time when a higher priority UWP application needs the device. 
                        You may call ReleaseDeviceRequestedEventArgs.DeviceRetain method to continue using the device. You must handle the 
                        ReleaseDeviceRequested event to be able to share the device with other UWP applications.
                    */
                    myClaimedMSR.IsDecodeDataEnabled = true;
                    // Decoding is switched on before EnableAsync, since data events can start
                    // arriving as soon as the reader is enabled.
                    await myClaimedMSR.EnableAsync();

                    await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                    {
                        // Appends to the "Found MSR" text written earlier rather than replacing
                        // it.
                        txtStatus.Text += " Claimed";
                    });
                }
                else
                {
                    await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                    {
                        txtStatus.Text = "Claim MSR failed";
                    });
                }
            }   //end if myMSR
            else
            {
                await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                {
                    txtStatus.Text = "MSR Not Found";
                });

            }
        }

        private async void MyClaimedMSR_VendorSpecificDataReceived(ClaimedMagneticStripeReader sender, MagneticStripeReaderVendorSpecificCardDataReceivedEventArgs args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                // All four tracks are added even when empty, so each swipe adds four rows.
                lstMSRData.Items.Add(CryptographicBuffer.ConvertBinaryToString(BinaryStringEncoding.Utf8, args.Report.Track1.Data));
                lstMSRData.Items.Add(CryptographicBuffer.ConvertBinaryToString(BinaryStringEncoding.Utf8, args.Report.Track2.Data));
                lstMSRData.Items.Add(CryptographicBuffer.ConvertBinaryToString(BinaryStringEncoding.Utf8, args.Report.Track3.Data));
                lstMSRData.Items.Add(CryptographicBuffer.ConvertBinaryToString(BinaryStringEncoding.Utf8, args.Report.Track4.Data));
             });
        }

        /// <summary>
        /// This handler and the bank card handler below are attached with the vendor-specific one
        /// once the reader is claimed.
        /// </summary>
        private async void MyClaimedMSR_AamvaCardDataReceived(ClaimedMagneticStripeReader sender, MagneticStripeReaderAamvaCardDataReceivedEventArgs args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                lstMSRData.Items.Add(args.FirstName);           // First name from the drivers license
                lstMSRData.Items.Add(args.Surname);             // Surname from the drivers license
                lstMSRData.Items.Add(args.EyeColor);            // Eye color from the drivers license
                lstMSRData.Items.Add(args.LicenseNumber);       // Driver's license number
           });
        }

        private async void MyClaimedMSR_BankCardDataReceived(ClaimedMagneticStripeReader sender, MagneticStripeReaderBankCardDataReceivedEventArgs args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                lstMSRData.Items.Add(args.AccountNumber);       // Account number associated with the magnetic stripe card       
            });
        }

        private async void MyClaimedMSR_ReleaseDeviceRequested(object sender, ClaimedMagneticStripeReader e)
        {
            // Retaining here means this page keeps the reader whenever another app asks for it, so
            // the other app never gets it while this claim is held.
            e.RetainDevice();

            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                txtStatus.Text = "Event ReleaseDeviceRequested received. Retaining the MSR.";
            });
        }

        private async void MyMSR_StatusUpdated(MagneticStripeReader sender, MagneticStripeReaderStatusUpdatedEventArgs args)
        {
            // Status values are copied out of the event args before the dispatcher callback, so
            // the UI code only uses locals.
            MagneticStripeReaderStatus msrStatus = args.Status;
            uint msrEXStatus = args.ExtendedStatus;                         // Provides more detailed information

            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                lstMSRData.Items.Add("MSRStatus: " + msrStatus.ToString() + " " + msrEXStatus.ToString());
            });
        }



    }   //end partial class
}
