/*
 * Watches for point-of-service barcode scanners of any connection type and keeps their names in a
 * visible list, with their device IDs in a parallel list. Watcher callbacks and scanner events
 * arrive off the UI thread, so each list or status change goes through the dispatcher. Tapping a
 * name opens that scanner by its ID, claims it, enables decoding and shows its scan data and
 * status updates in the items list. When another app asks for the scanner, the claim is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.Devices.PointOfService;
using Windows.Security.Cryptography;
using Windows.Devices.Enumeration;
using Windows.UI.Core;

namespace Barcode_DeviceWatcher
{
    public sealed partial class MainPage : Page
    {
        BarcodeScanner scanner = null;
        ClaimedBarcodeScanner claimedScanner = null;
        /// <summary>
        /// Holds device IDs at the same positions as the names in lstDevice; both must be added to
        /// and removed from together, or a tap opens a different device than the one shown.
        /// </summary>
        System.Collections.ArrayList myDeviceIDs = new System.Collections.ArrayList();
        int myClaimedDeviceIndex = 0;



        public MainPage()
        {
            this.InitializeComponent();
            // The watcher starts here, so scanners already present at startup arrive as Added
            // events and fill the list.
            POSsetup();

        }


        private void POSsetup()
        {
            // PosConnectionTypes.All makes the selector match local, IP and Bluetooth scanners
            // alike.
            DeviceWatcher posDevWatcher = DeviceInformation.CreateWatcher(BarcodeScanner.GetDeviceSelector(PosConnectionTypes.All));

            posDevWatcher.Added += PosDevWatcher_Added;
            posDevWatcher.Removed += PosDevWatcher_Removed;
            posDevWatcher.Start();
        }


        private async void PosDevWatcher_Removed(DeviceWatcher sender, DeviceInformationUpdate args)
        {
        await Dispatcher.RunAsync(CoreDispatcherPriority.Low,
             () =>
             {
                 // The row and its ID are removed together, so the list index still picks the
                 // matching device ID.
                 int index = myDeviceIDs.IndexOf(args.Id);
                 // IndexOf returns -1 for an ID that was never added, so removing an unknown
                 // device changes neither list.
                 if (index >= 0)
                 {
                     lstDevice.Items.RemoveAt(index);
                     myDeviceIDs.RemoveAt(index);
                 }
             });
        }

        private async void PosDevWatcher_Added(DeviceWatcher sender, DeviceInformation args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Low,
                      () =>
                      {
                          // Name and ID are appended in the same step, so the third device added
                          // sits at index 2 in both lists.
                          lstDevice.Items.Add(args.Name);
                          myDeviceIDs.Add(args.Id);
                      });


        }




        private async void lstDevice_Tapped(object sender, TappedRoutedEventArgs e)
        {

            ListBox tappedItem = sender as ListBox;
            if (tappedItem != null && tappedItem.SelectedItem != null)
            {

                txtStatus.Text = tappedItem.SelectedItem.ToString();

                // A scanner claimed by an earlier tap is released and its status handler detached
                // first, so only the scanner tapped now stays claimed.
                claimedScanner?.Dispose();
                if (scanner != null) scanner.StatusUpdated -= Scanner_StatusUpdated;
                // SelectedIndex is used directly as the position in myDeviceIDs; FromIdAsync can
                // yield null, which the branch below reports.
                scanner = await BarcodeScanner.FromIdAsync((string)myDeviceIDs[tappedItem.SelectedIndex]);
                myClaimedDeviceIndex = tappedItem.SelectedIndex;

                if (scanner != null)
                {
                    txtStatus.Text = "Scanner Device selected: " + scanner.DeviceId;

                    // A null result means the claim was not granted and is reported below.
                    claimedScanner = await scanner.ClaimScannerAsync();

                    if (claimedScanner != null)
                    {
                        scanner.StatusUpdated += Scanner_StatusUpdated;
                        claimedScanner.ReleaseDeviceRequested += ClaimedScanner_ReleaseDeviceRequested;
                        claimedScanner.DataReceived += ClaimedScanner_DataReceived;
                        // Decoding must be on for the report to carry a decoded label; the
                        // handlers are attached before EnableAsync so no scan arrives without one.
                        claimedScanner.IsDecodeDataEnabled = true;
                        await claimedScanner.EnableAsync();
                        txtStatus.Text += " Claimed";
                    }
                    else
                    {
                        txtStatus.Text = "Claim scanner failed";
                    }


                }
                else
                {
                    txtStatus.Text = "Scanner Not Found";
                }

            }
            else
            {
                txtStatus.Text = "List item failed";
            }


        }

        private async void ClaimedScanner_DataReceived(ClaimedBarcodeScanner sender, BarcodeScannerDataReceivedEventArgs args)
        {
            string stringValue = "";
            if (args.Report.ScanData != null)
            {
                // Each byte of the label becomes two hex digits, and each pair is parsed back into
                // the character with that code, so bytes 0x41 0x42 give "4142", then 65 and 66,
                // then "AB". A byte above 0x7F becomes one character of the same code rather than
                // part of a UTF-8 sequence.
                string hexString = CryptographicBuffer.EncodeToHexString(args.Report.ScanDataLabel);
                for (int i = 0; i < hexString.Length / 2; i++)
                {
                    string hs = hexString.Substring(i * 2, 2);
                    int d = Convert.ToInt32(hs, 16);
                    stringValue += char.ConvertFromUtf32(d);
                }
            }

            // The string is fully built before dispatch, so the UI callback adds the finished
            // value.
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
                  () =>
                  {
                      lstItems.Items.Add(stringValue);
                  });

        }

        private async void ClaimedScanner_ReleaseDeviceRequested(object sender, ClaimedBarcodeScanner e)
        {
            //  When an app receives the ReleaseDeviceRequested event, it must call ClaimedBarcodeScanner.RetainDevice 
            //  or ClaimedBarcodeScanner.Close promptly.
            //  When your app retains the barcode scanner, it must be prepared to receive DataReceived, 
            //  StatusChanged, ErrorOccurred events. it's important to continue processing any pending events that it
            //  receives until the Closed event is received.
            e.RetainDevice();
            // The status text is set only after RetainDevice, which keeps the claim and the event
            // subscriptions in place.
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
                  () =>
                  {
                      txtStatus.Text = "Event ReleaseDeviceRequested received. Retaining the barcode scanner.";
                  });
        }

        private async void Scanner_StatusUpdated(BarcodeScanner sender, BarcodeScannerStatusUpdatedEventArgs args)
        {
            // Status values are copied into locals before dispatch so the UI callback reads them
            // rather than the event arguments.
            uint bcEXStatus = args.ExtendedStatus;
            BarcodeScannerStatus bcStatus = args.Status;
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
                  () =>
                  {
                      lstItems.Items.Add("Scanner status: " + bcStatus.ToString() + " " + bcEXStatus.ToString());
                  });
        }
    }
}
