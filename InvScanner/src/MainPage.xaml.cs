/*
 * Shows and edits one row at a time of the bkInventory table in a SQLite file in the publisher
 * cache folder "Inventory", and drives it from a point-of-service barcode scanner. The constructor
 * loads Item 1 and starts scanner setup. Setup reuses a device id saved in local settings or asks
 * the user to pick a device, then claims and enables it. The arrow buttons move recordIndex
 * through Item numbers and reload the fields. Each scan looks the row up by barcode, moves
 * recordIndex to it and, depending on the radio buttons, raises or lowers its Qty, with all
 * scan-driven text-box updates run on the UI thread through the dispatcher.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.PointOfService;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace InvScanner
{

    public sealed partial class MainPage : Page
    {
        /// <summary>
        /// Item number of the row on screen; the arrows keep it between 1 and the table's row
        /// count, and a scan sets it to the scanned row's Item.
        /// </summary>
        long recordIndex = 1;
        // Barcode Scanner
        private BarcodeScanner scanner = null;
        /// <summary>
        /// Exclusive claim on scanner; its DataReceived event delivers scans, and it is replaced
        /// whenever the picker button runs setup again.
        /// </summary>
        private ClaimedBarcodeScanner claimedScanner = null;
        // Memory saved locally
        ApplicationDataContainer localSettings = null;  
        
        public MainPage()
        {
            this.InitializeComponent();
            localSettings = ApplicationData.Current.LocalSettings;
            // POSsetup is async void, so here it runs only up to its first await; FillData then
            // fills the fields while device lookup and claiming finish later.
            POSsetup();
            FillData();
        }

        public void FillData()
        {
            //Fill data after application is completed
            StorageFolder localFolder = Windows.Storage.ApplicationData.Current.GetPublisherCacheFolder("Inventory");
            // The publisher cache folder is shared by apps of the same publisher, which lets this
            // page find a database written outside it; every database method here builds this same
            // path.
            string file = Path.Combine(localFolder.Path, "bookInventory.db");
            // Before the inventory exists (004 not run yet) or without Item 1 the page starts
            // with empty fields instead of failing.
            try
            {
                using (SqliteConnection dbConnection = new SqliteConnection("Filename=" + file))
                {
                    dbConnection.Open();

                    if (dbConnection.State == System.Data.ConnectionState.Open)
                    {
                        using (SqliteCommand checkData = new SqliteCommand("SELECT* FROM bkInventory WHERE Item = 1", dbConnection))
                        using (SqliteDataReader reader = checkData.ExecuteReader())
                        {
                            // If no row has Item 1, Read returns false and reading the column
                            // throws, which the catch below logs, leaving the fields empty.
                            reader.Read();
                            txtBookTitle.Text = reader["BookTitle"].ToString();
                            txtBarCode.Text = reader["BarCode"].ToString();
                            txtPrice.Text = reader["Price"].ToString();
                            txtQTY.Text = reader["Qty"].ToString();
                        }

                    }
                    dbConnection.Close();
                }
            }
            catch (Exception ex) { Debug.WriteLine("Exception: " + ex.ToString()); }
        }

        private void btnRecordLeft_Click(object sender, RoutedEventArgs e)
        {
            //return back to to record
            StorageFolder localFolder = Windows.Storage.ApplicationData.Current.GetPublisherCacheFolder("Inventory");
            string file = Path.Combine(localFolder.Path, "bookInventory.db");
            using (SqliteConnection dbConnection = new SqliteConnection("Filename=" + file))
            {
                dbConnection.Open();
                // At Item 1 the click only opens and closes the connection; otherwise the index
                // drops before the query so the previous row is fetched, e.g. 3 becomes 2.
                if (recordIndex != 1)
                {
                    recordIndex -= 1;
                    if (dbConnection.State == System.Data.ConnectionState.Open)
                    {
                        using (SqliteCommand checkData = new SqliteCommand("SELECT* FROM bkInventory WHERE Item = " + recordIndex.ToString(), dbConnection))
                        using (SqliteDataReader reader = checkData.ExecuteReader())
                        {
                            reader.Read();
                            txtBookTitle.Text = reader["BookTitle"].ToString();
                            txtBarCode.Text = reader["BarCode"].ToString();
                            txtPrice.Text = reader["Price"].ToString();
                            txtQTY.Text = reader["Qty"].ToString();
                        }

                    }
                }
                dbConnection.Close();
            }
        }


        private void btnRecordRight_Click(object sender, RoutedEventArgs e)
        {
            //advance to next record
            StorageFolder localFolder = Windows.Storage.ApplicationData.Current.GetPublisherCacheFolder("Inventory");
            string file = Path.Combine(localFolder.Path, "bookInventory.db");
            // Before the inventory exists (004 not run yet) a click leaves the fields as they are.
            try
            {
                using (SqliteConnection dbConnection = new SqliteConnection("Filename=" + file))
                {
                    dbConnection.Open();
                    if (dbConnection.State == System.Data.ConnectionState.Open)
                    {
                        using (SqliteCommand checkData2 = new SqliteCommand("SELECT COUNT(Item) FROM bkInventory", dbConnection))
                        {
                            // SQLite returns COUNT as a 64-bit integer, which matches the long
                            // cast.
                            long recordCounts = (long)checkData2.ExecuteScalar();
                            // Treats Items as numbered 1 to the row count: with 5 rows, index 5 is
                            // the last and a click changes nothing, while index 3 moves to 4 and
                            // loads that row.
                            if (recordIndex != recordCounts)
                            {
                                recordIndex += 1;

                                using (SqliteCommand checkData = new SqliteCommand("SELECT* FROM bkInventory WHERE Item = " + recordIndex.ToString(), dbConnection))
                                using (SqliteDataReader reader = checkData.ExecuteReader())
                                {
                                    reader.Read();
                                    txtBookTitle.Text = reader["BookTitle"].ToString();
                                    txtBarCode.Text = reader["BarCode"].ToString();
                                    txtPrice.Text = reader["Price"].ToString();
                                    txtQTY.Text = reader["Qty"].ToString();
                                }
                            }
                        }

                    }
                    dbConnection.Close();
                }
            }
            catch (Exception ex) { Debug.WriteLine("Exception: " + ex.ToString()); }
        }

        private async Task<BarcodeScanner> GetBarcodeScanner()
        {
            DevicePicker picker = new DevicePicker();

            // Limits the picker to devices that expose a barcode scanner.
            picker.Filter.SupportedDeviceSelectors.Add(BarcodeScanner.GetDeviceSelector());

            DeviceInformation deviceInformation = null;
            deviceInformation = await picker.PickSingleDeviceAsync(new Rect());
            try
            {
                // If the user dismisses the picker, deviceInformation is null and reading Id
                // throws the NullReferenceException caught below.
                this.scanner = await BarcodeScanner.FromIdAsync(deviceInformation.Id);
                // The chosen id is stored only after FromIdAsync gives a scanner, so later launches
                // skip the picker.
                if (this.scanner != null) localSettings.Values["deviceID"] = deviceInformation.Id;

            }
            catch (NullReferenceException ex) { Debug.WriteLine("Error getting device: " + ex.ToString()); }

            // Returns the field, which after a dismissed picker still holds its earlier value,
            // null on first launch.
            return this.scanner;
        
    }

        private async void POSsetup()
        {
            //Barcode Scanner
            
                //Check local memory if we already have a barcode scanner id value
                //If we do, skip choosing again
                if (localSettings.Values["deviceID"] != null)
                {
                    // Opens the device saved by an earlier pick, so no picker is shown.
                    this.scanner = await BarcodeScanner.FromIdAsync(localSettings.Values["deviceID"].ToString());

                }
                else
                //Pick a device and save local
                {
                    this.scanner = await GetBarcodeScanner();
                }

            // If a scanner is found, claim it for exclusive use and enable it to send data events
            if (this.scanner != null)
            {
                // Claim the scanner for exclusive use and enable it to send data reports 
                claimedScanner = await scanner.ClaimScannerAsync();

                // Event handlers for Barcode Scanner
                if (this.claimedScanner != null)
                {

                    // Attach event handlers          
                    this.scanner.StatusUpdated += Scanner_StatusUpdated;
                    this.claimedScanner.ReleaseDeviceRequested += ClaimedScanner_ReleaseDeviceRequested;
                    this.claimedScanner.DataReceived += ClaimedScanner_DataReceived;

                    // Enable the scanner.
                    this.claimedScanner.IsDecodeDataEnabled = true;
                    // IsDecodeDataEnabled is set before enabling so each report carries the
                    // decoded ScanDataLabel that DataReceived reads.
                    await this.claimedScanner.EnableAsync();

                }
                else
                {
                    Debug.WriteLine("Claim scanner failed");
                }

            }
            else
            {
                Debug.WriteLine(" Scanner not found");

            }
        }

        private void Scanner_StatusUpdated(BarcodeScanner sender, BarcodeScannerStatusUpdatedEventArgs args)
        {
            uint extendedStatus = args.ExtendedStatus;
            BarcodeScannerStatus status = args.Status;
            // Logs the status name followed by the device-specific extended status code.
            Debug.WriteLine("Status: " + status.ToString() + " " + extendedStatus.ToString());
        }
        private async void ClaimedScanner_DataReceived(ClaimedBarcodeScanner sender, BarcodeScannerDataReceivedEventArgs args)
        {

            //Method obtains data, trims it, assign to text fields
            DataReader dr = DataReader.FromBuffer(args.Report.ScanDataLabel);

            // Reads the whole label buffer as a string in the DataReader's default encoding,
            // UTF-8.
            string stringDataLabel = dr.ReadString(args.Report.ScanDataLabel.Length);

            // Keeps the first 13 characters, e.g. a 15-character label is cut to its first 13
            // before lookup; shorter labels pass unchanged.
            if (stringDataLabel.Length > 13) //For some reason, sometimes the UPC-E comes along with other digits, this trims the after 13 digits
            {
                stringDataLabel = stringDataLabel.Substring(0, 13);
            }

            // The text boxes and radio buttons belong to the UI thread while DataReceived may
            // arrive on another thread, so the lookup and update run through the dispatcher.
            await this.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                StorageFolder localFolder = Windows.Storage.ApplicationData.Current.GetPublisherCacheFolder("Inventory");
                string file = Path.Combine(localFolder.Path, "bookInventory.db");
                try
                {
                    using (SqliteConnection dbConnection = new SqliteConnection("Filename=" + file))
                    {
                        dbConnection.Open();
                        if (dbConnection.State == System.Data.ConnectionState.Open)
                        {
                            using (SqliteCommand checkData = new SqliteCommand("SELECT* FROM bkInventory WHERE BarCode = @barcode", dbConnection))
                            {
                                checkData.Parameters.AddWithValue("@barcode", stringDataLabel);
                                using (SqliteDataReader reader = checkData.ExecuteReader())
                                {
                                    // An unknown barcode makes Read return false, so the next
                                    // column read throws and the catch logs it; fields,
                                    // recordIndex and Qty stay unchanged.
                                    reader.Read();
                                    txtBookTitle.Text = reader["BookTitle"].ToString();
                                    txtBarCode.Text = reader["BarCode"].ToString();
                                    txtPrice.Text = reader["Price"].ToString();
                                    txtQTY.Text = reader["Qty"].ToString();
                                    // Arrow navigation then continues from the scanned row.
                                    recordIndex = long.Parse(reader["Item"].ToString());
                                }
                            }

                            // IsChecked is a nullable bool, so Equals(true) is false for both
                            // unchecked and null; with neither button checked a scan only displays
                            // the row.
                            if (rbIncrement.IsChecked.Equals(true))
                            {
                                // Every row with this barcode gets the new Qty, though the fields
                                // show only the first row read.
                                using (SqliteCommand updateData = new SqliteCommand("UPDATE bkInventory Set Qty=@qty WHERE BarCode = @barcode", dbConnection))
                                {
                                    // Works from the Qty just loaded into the text box, e.g. 4
                                    // becomes 5, which is written to both the box and the table.
                                    int qty = int.Parse(txtQTY.Text) + 1;
                                    updateData.Parameters.AddWithValue("@qty", qty);
                                    updateData.Parameters.AddWithValue("@barcode", stringDataLabel);
                                    txtQTY.Text = qty.ToString();
                                    updateData.ExecuteNonQuery();
                                }

                            }
                            if (rbDecrement.IsChecked.Equals(true))
                            {
                                using (SqliteCommand updateData = new SqliteCommand("UPDATE bkInventory Set Qty=@qty WHERE BarCode = @barcode", dbConnection))
                                {
                                    int qty = int.Parse(txtQTY.Text) - 1;
                                    // A Qty of 0 stays 0: the result -1 fails this check, so
                                    // neither the box nor the table changes.
                                    if (qty >= 0)
                                    {
                                        updateData.Parameters.AddWithValue("@qty", qty);
                                        updateData.Parameters.AddWithValue("@barcode", stringDataLabel);
                                        txtQTY.Text = qty.ToString();
                                        updateData.ExecuteNonQuery();
                                    }
                                }

                            }

                        }
                        dbConnection.Close();

                    }
                }
                catch (Exception ex) { Debug.WriteLine("Exception: " + ex.ToString()); }

            });
        }



        private void ClaimedScanner_ReleaseDeviceRequested(object sender, ClaimedBarcodeScanner e)
        {
            // Always retain the claimed barcode scanner.
            // If the app is going into the background, the app will lose
            // exclusive claim to the barcode scanner if this event
            // handler isn't set.
            e.RetainDevice();
            Debug.WriteLine("Event ReleaseDeviceRequested received. Retaining the barcode scanner.");
        }
        private void btnShowPicker_Click(object sender, RoutedEventArgs e)
        {
            //use this method to Clear out local memory to select new barcode scanner
            localSettings.Values["deviceID"] = null;
            // The scanner claimed so far is released first, so a scan reaches only the new one.
            claimedScanner?.Dispose();
            // POSsetup attaches the status handler again to whichever scanner it ends with, so
            // detaching here keeps a reused scanner from logging each status twice.
            if (scanner != null) scanner.StatusUpdated -= Scanner_StatusUpdated;
            // With the saved id cleared, POSsetup takes the picker path, then claims and enables
            // the chosen device.
            POSsetup();
        }
    }
}
