/*
 * Runs a book sale counter: at startup it claims a barcode scanner and, for each scan, looks the
 * code up in an SQLite inventory file in the "Inventory" publisher cache folder, then adds or
 * removes one unit on an in-memory sale table shown in a data grid. A full-trust helper process is
 * launched and driven through App.AppConnection with ValueSet messages keyed "request" to claim a
 * scale, read a weight and end the helper when the window closes. Printing a receipt claims a POS
 * printer, prints each sale line, the total and the weight, subtracts the sold quantities from the
 * database and clears the sale. Device ids chosen in a picker are saved in local settings so later
 * runs reopen the same scanner and printer without asking.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Toolkit.Uwp.UI.Controls;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.ApplicationModel.AppService;
using Windows.Devices.Enumeration;
using Windows.Devices.PointOfService;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.UI.Core;
using Windows.UI.Core.Preview;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace BookShipper
{
    public sealed partial class MainPage : Page
    {
        /// <summary>
        /// The scanner found by saved id or by the picker; claimedScanner is the exclusive claim
        /// that raises DataReceived and must stay enabled for scans to arrive.
        /// </summary>
        private BarcodeScanner scanner;
        private ClaimedBarcodeScanner claimedScanner;
        /// <summary>
        /// Opened on demand by a print; after a printed receipt both printer fields are disposed
        /// and set to null, so the next print reopens the printer from the saved id.
        /// </summary>
        private PosPrinter myPrinter;
        private ClaimedPosPrinter myClaimedPrinter;

        /// <summary>
        /// Holds "deviceID" for the scanner and "printerDeviceID" for the printer, each written
        /// only after a picker choice opens without throwing.
        /// </summary>
        private ApplicationDataContainer localSettings;

        /// <summary>
        /// Sale lines with string columns ISBN, Title, Qty and Price, where Price is the line
        /// total; saleCollection holds a copy of each row's ItemArray because the grid columns bind
        /// by array index.
        /// </summary>
        private DataTable saleTable;
        private ObservableCollection<object> saleCollection;

        /// <summary>
        /// Both sale objects are created before any setup call so the scan handler and
        /// SalesTabletSetup find them ready.
        /// </summary>
        public MainPage()
        {
            saleTable = new DataTable();
            saleCollection = new ObservableCollection<object>();

            this.InitializeComponent();

            localSettings = ApplicationData.Current.LocalSettings;

            //Start Utility app
            StartScaleService();

            // ScannerSetup is async void and hands control back at its first await, so
            // SalesTabletSetup adds the table columns before any scan handler can run.
            ScannerSetup();

            SalesTabletSetup();

            // The close handler lets the page tell the helper process to end before the window
            // goes away.
            SystemNavigationManagerPreview systemNavigationManagerPreview = SystemNavigationManagerPreview.GetForCurrentView();

            //Event for closing app
            systemNavigationManagerPreview.CloseRequested += MainPage_CloseRequested;
        }

        /// <summary>
        /// Launches the helper, waits a fixed two seconds and then asks it to claim the scale; if
        /// App.AppConnection is still null at that point the request is skipped and not retried,
        /// and any failure is swallowed.
        /// </summary>
        private async void StartScaleService()
        {
            try
            {
                await FullTrustProcessLauncher.LaunchFullTrustProcessForCurrentAppAsync();
                await Task.Delay(2000);
                ValueSet message = new ValueSet();
                message.Add("request", "claimScale");
                if (App.AppConnection != null) await App.AppConnection.SendMessageAsync(message);
            }
            catch(Exception ex) { }
        }

        /// <summary>
        /// Shows a device picker limited to POS printers and opens the chosen one, saving its id; a
        /// dismissed picker returns null, so device.Id throws and is caught.
        /// </summary>
        private async Task<PosPrinter> GetPOSPrinter()
        {
            try
            {
                //Show device picker
                Windows.Devices.Enumeration.DevicePicker picker = new Windows.Devices.Enumeration.DevicePicker();

                //Add filter
                picker.Filter.SupportedDeviceSelectors.Add(PosPrinter.GetDeviceSelector());

                DeviceInformation device = await picker.PickSingleDeviceAsync(default);

                try
                {
                    myPrinter = await PosPrinter.FromIdAsync(device.Id);

                    localSettings.Values["printerDeviceID"] = device.Id;

                }
                catch (NullReferenceException ex)
                {
                }
            }
            catch(Exception ex)
            {
                //Do nothing
            }
            // Returns the field, so a cancelled pick yields whatever printer myPrinter already
            // held, or null.
            return myPrinter;

        }

        /// <summary>
        /// Same pattern as GetPOSPrinter for barcode scanners, saving the choice under "deviceID"
        /// and returning the scanner field, which keeps its old value if the pick is cancelled.
        /// </summary>
        private async Task<BarcodeScanner> GetBarcodeScanner()
        {
            try
            {
                //Show device picker
                Windows.Devices.Enumeration.DevicePicker picker = new Windows.Devices.Enumeration.DevicePicker();

                //Add filter
                picker.Filter.SupportedDeviceSelectors.Add(BarcodeScanner.GetDeviceSelector());

                //Show pair request
                DeviceInformation device = await picker.PickSingleDeviceAsync(default);

                try
                {
                    scanner = await BarcodeScanner.FromIdAsync(device.Id);

                    localSettings.Values["deviceID"] = device.Id;

                }
                catch (NullReferenceException ex)
                {
                }
            }
            catch(Exception ex)
            {
                //Do nothing
            }
            return scanner;

        }
        /// <summary>
        /// Opens the saved scanner or asks for one, claims it, wires the handlers and enables it;
        /// handlers are attached only when a claim is returned, and any exception leaves the
        /// scanner without a claim and with no message shown.
        /// </summary>
        private async void ScannerSetup()
        {
            try
            {
                // A saved id skips the picker entirely, so a scanner that no longer exists makes
                // FromIdAsync fail or return null and no scanner is claimed until the setting
                // changes.
                if (localSettings.Values["deviceID"] != null)
                {
                    scanner = await BarcodeScanner.FromIdAsync(localSettings.Values["deviceID"].ToString());

                }
                else
                    scanner = await GetBarcodeScanner();

                if (scanner != null)
                {
                    //Get claim
                    claimedScanner = await scanner.ClaimScannerAsync();

                    if (claimedScanner != null)
                    {
                        scanner.StatusUpdated += Scanner_StatusUpdated;

                        claimedScanner.ReleaseDeviceRequested += ClaimedScanner_ReleaseDeviceRequested;

                        claimedScanner.DataReceived += ClaimedScanner_DataReceived;

                        //Decode scan
                        claimedScanner.IsDecodeDataEnabled = true;

                        await claimedScanner.EnableAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                //Do nothing for now
            }
        }

        /// <summary>
        /// Raised on the unclaimed scanner object when its status changes; the status values are
        /// only turned into local strings here.
        /// </summary>
        private void Scanner_StatusUpdated(BarcodeScanner sender, BarcodeScannerStatusUpdatedEventArgs args)
        {
            String extStatus = args.ExtendedStatus.ToString();
            String status = args.Status.ToString();
        }

        /// <summary>
        /// Another app asking for the scanner is refused so this page keeps receiving scans.
        /// </summary>
        private void ClaimedScanner_ReleaseDeviceRequested(object sender, ClaimedBarcodeScanner e)
        {
            //Retain claim
            e.RetainDevice();
        }

        /// <summary>
        /// Decodes the label, keeps at most its first 13 characters, then on the UI thread finds
        /// the book in bkInventory and adjusts the sale table according to the Add or Remove radio
        /// button. Any failure, including a code with no database row, leaves the sale unchanged
        /// with no message.
        /// </summary>
        private async void ClaimedScanner_DataReceived(ClaimedBarcodeScanner sender, BarcodeScannerDataReceivedEventArgs args)
        {
            try
            {
                //Utilities for getting string data from scanned label
                var reader = Windows.Storage.Streams.DataReader.FromBuffer(args.Report.ScanDataLabel);
                // DataReader reads the whole buffer as a string using its default UTF-8 encoding;
                // for example a 16 character label is then cut to its first 13 characters.
                string stringDataLabel = reader.ReadString(args.Report.ScanDataLabel.Length);

                if(stringDataLabel.Length > 13)
                {
                    stringDataLabel = stringDataLabel.Substring(0, 13);
                }

                // The event is raised off the UI thread, so reading the radio buttons and updating
                // text boxes, the table and the grid all run inside this dispatched lambda.
                await this.Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
                    () =>
                    {
                        //Query sqlite database (bookInventory.db) located in the Inventory publisher folder
                        string appRootDir = ApplicationData.Current.GetPublisherCacheFolder("Inventory").Path;
                        string dbpath = Path.Combine(appRootDir, "bookInventory.db");

                        //SQL Connection string
                        try
                        {
                            // A new connection is opened per scan and closed by the using block
                            // even when a step throws.
                            using (SqliteConnection connection = new SqliteConnection("Filename=" + dbpath))
                            {
                                //Open database conneciton
                                connection.Open();

                                //Check connection state
                                if (connection.State == ConnectionState.Open)
                                {
                                    //Query data
                                    using (SqliteCommand cmd = new SqliteCommand("SELECT* FROM bkInventory WHERE BarCode = @barcode", connection))
                                    {
                                        // The label goes in as a parameter, so its characters
                                        // never become part of the SQL text.
                                        cmd.Parameters.AddWithValue("@barcode", stringDataLabel);

                                        // Read is called without checking its result; when no row
                                        // matches, the column access throws and the catch below
                                        // absorbs it, so an unknown code changes nothing.
                                        using (SqliteDataReader reader2 = cmd.ExecuteReader())
                                        {
                                            //Read data
                                            reader2.Read();

                                            //Get data
                                            string title = reader2["BookTitle"].ToString();
                                            // stockQty is the stock count in the database and caps
                                            // how many units of one title the sale may hold.
                                            string barCode = reader2["BarCode"].ToString();
                                            string unitPrice = reader2["Price"].ToString();
                                            string stockQty = reader2["Qty"].ToString();

                                            //Determine add checkbox
                                            if (rbAdd.IsChecked.Equals(true))
                                            {
                                                // Set whenever a matching line is found, even when
                                                // the stock cap blocks the increment, so a capped
                                                // title never gets a second line.
                                                bool updateTable = false;

                                                foreach(System.Data.DataRow row in saleTable.Rows)
                                                {
                                                    // ISBN cells hold strings, so Equals compares their
                                                    // text with the truncated label.
                                                    if (row["ISBN"].Equals(stringDataLabel))
                                                    {
                                                        //Update qty and price
                                                        int qty = int.Parse(row["Qty"].ToString()) + 1;
                                                        // For example with 3 in stock and a line already at
                                                        // Qty 3, qty becomes 4, fails this check and only
                                                        // the status text changes.
                                                        if (qty <= int.Parse(stockQty))
                                                        {
                                                            // The Price column holds the line total, not the
                                                            // unit price, so each scan adds one unit price to
                                                            // it. For example, a unit price of 12.50 with a line
                                                            // already at 12.50 becomes 25.00 once Qty reaches 2.
                                                            float totalPrice = float.Parse(row["Price"].ToString()) + float.Parse(unitPrice);

                                                            //Update table
                                                            row["Qty"] = qty.ToString();
                                                            row["Price"] = totalPrice.ToString("0.00");

                                                            //Update sales subtotal
                                                            float saleSubtotal = float.Parse(txtSaleTotal.Text) + float.Parse(unitPrice);
                                                            // The running total lives only as text in
                                                            // txtSaleTotal and is parsed, increased by one unit
                                                            // price and reformatted on every scan.
                                                            txtSaleTotal.Text = saleSubtotal.ToString("0.00");

                                                            updateTable = true;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            txtbStatus.Text = "No more inventory";
                                                            updateTable = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                                //Add new line
                                                if (updateTable == false)
                                                {
                                                    // A new line starts at Qty 1 with Price equal to the
                                                    // unit price; the array order must match the ISBN,
                                                    // Title, Qty, Price column order.
                                                    if (int.Parse(stockQty) >= 1)
                                                    {
                                                        saleTable.Rows.Add(new object[] { barCode, title, "1", unitPrice });

                                                        //Update sales subtotal
                                                        float totalValue = float.Parse(txtSaleTotal.Text) + float.Parse(unitPrice);
                                                        txtSaleTotal.Text = totalValue.ToString("0.00");
                                                    }
                                                    else
                                                    {
                                                        txtbStatus.Text = "No inventory";
                                                    }
                                                }


                                                //Update data grid using observable collection
                                                dgSale.ItemsSource = null;
                                                // The grid is detached, refilled with fresh
                                                // ItemArray copies and reattached, because edits to
                                                // DataRow values are not seen through those copied
                                                // arrays.
                                                saleCollection.Clear();
                                                foreach (System.Data.DataRow row in saleTable.Rows)
                                                {
                                                    saleCollection.Add(row.ItemArray);
                                                }
                                                dgSale.ItemsSource = saleCollection;


                                            }
                                            // Remove mode subtracts one unit from an existing
                                            // line; a code that is not on the sale leaves the
                                            // table and total unchanged.
                                            if (rbRemove.IsChecked.Equals(true))
                                            {
                                                foreach (System.Data.DataRow row in saleTable.Rows)
                                                {
                                                    if (row["ISBN"].Equals(stringDataLabel))
                                                    {
                                                        //Update qty and price
                                                        int qty = int.Parse(row["Qty"].ToString()) - 1;
                                                        // Lines are created at Qty 1 and removed on reaching
                                                        // 0, so a decrement from a line made here always
                                                        // reaches at least 0.
                                                        if (qty >= 0)
                                                        {
                                                            // The unit price is read from the database again, so
                                                            // for example a 25.00 line at Qty 2 falls to 12.50
                                                            // with 12.50 taken off the total.
                                                            float totalPrice = float.Parse(row["Price"].ToString()) - float.Parse(unitPrice);

                                                            //Update table
                                                            row["Qty"] = qty.ToString();
                                                            row["Price"] = totalPrice.ToString("0.00");

                                                            //Update sales subtotal
                                                            float saleSubtotal = float.Parse(txtSaleTotal.Text) - float.Parse(unitPrice);
                                                            txtSaleTotal.Text = saleSubtotal.ToString("0.00");

                                                            //Remove empty rows
                                                            if (qty == 0)
                                                            {
                                                                // The row is removed while the foreach is running,
                                                                // and the break right after stops the loop before it
                                                                // reads the changed collection.
                                                                saleTable.Rows.Remove(row);
                                                            }

                                                            break;
                                                        }
                                                        else
                                                        {
                                                            txtbStatus.Text = "Item removed";
                                                            break;
                                                        }
                                                    }
                                                }

                                                //Update data grid using observable collection
                                                dgSale.ItemsSource = null;
                                                // Same rebuild as in Add mode so the grid shows the
                                                // changed or removed line.
                                                saleCollection.Clear();
                                                foreach (System.Data.DataRow row in saleTable.Rows)
                                                {
                                                    saleCollection.Add(row.ItemArray);
                                                }
                                                dgSale.ItemsSource = saleCollection;
                                            }
                                        }
                                    }
                                }

                                //Close database connection
                                connection.Close();
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                    });
            }
            catch (Exception ex)
            {
                //Do nothing for now
            }
        }

        /// <summary>
        /// Asks the helper for the scale weight and shows the returned "response" value; with no
        /// connection nothing happens, and a missing key or failed call is swallowed, leaving the
        /// old text.
        /// </summary>
        private async void btnGetWeight_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ValueSet message = new ValueSet();
                message.Add("request", "getWeight");
                if (App.AppConnection != null)
                {
                    var response = await App.AppConnection.SendMessageAsync(message);
                    // The as cast yields null when the value is not a string, which blanks the
                    // weight box.
                    txtWeight.Text = response.Message["response"] as string;
                }
            }
            catch(Exception ex)
            { }
        }

        /// <summary>
        /// Opens and claims a printer, prints the sale, then lowers stock in the database and
        /// clears the page; if the printer cannot be opened, claimed or enabled, nothing is printed
        /// and the sale stays as it is.
        /// </summary>
        private async void btnPrintReceipt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A printer still held from an earlier attempt is reused; otherwise the saved id
                // is tried before the picker.
                if (myPrinter == null)
                {
                    if (localSettings.Values["printerDeviceID"] != null)
                    {
                        myPrinter = await PosPrinter.FromIdAsync(localSettings.Values["printerDeviceID"].ToString());

                    }
                    else
                        myPrinter = await GetPOSPrinter();
                }

                // Every print claims the printer again because the claim is disposed after each
                // receipt.
                if (myPrinter != null)
                {
                    //Claim printer
                    myClaimedPrinter = await myPrinter.ClaimPrinterAsync();

                    //Start print job
                    if (myClaimedPrinter != null)
                    {
                        //Retain printer
                        await myClaimedPrinter.RetainDeviceAsync();

                        //Enable printer
                        if (await myClaimedPrinter.EnableAsync())
                        {
                            //Print sale confirmation

                            //Create receipt job
                            var receiptJob = myClaimedPrinter.Receipt.CreateJob();

                            //Print receipt
                            receiptJob.PrintLine("             ACME Bookstore");
                            receiptJob.PrintLine("       Thank you for your Business");
                            receiptJob.PrintLine("");
                            // The date prints in DateTime's default format for the current
                            // culture.
                            DateTime dateTime = DateTime.Now;
                            receiptJob.PrintLine("Date: " + dateTime);
                            receiptJob.PrintLine("");
                            // Each sale line prints as two receipt lines: the title, then ISBN,
                            // quantity and the line total from the Price column.
                            foreach (DataRow row in saleTable.Rows)
                            {
                                receiptJob.PrintLine(row["Title"].ToString());
                                receiptJob.PrintLine(row["ISBN"].ToString()+"  QTY: "+row["Qty"].ToString()+ "  " + row["Price"].ToString());
                            }
                            receiptJob.PrintLine("");
                            receiptJob.PrintLine("Sales Total:           $ " + txtSaleTotal.Text);
                            receiptJob.PrintLine("");
                            receiptJob.PrintLine("");
                            // The weight is whatever text the weight box holds, from the last Get
                            // Weight press or "0.0" after a reset.
                            receiptJob.PrintLine("Total Shipping Weight (lbs): " + txtWeight.Text);
                            receiptJob.PrintLine("");
                            receiptJob.PrintLine("");
                            receiptJob.PrintLine("");
                            receiptJob.PrintLine("");
                            receiptJob.PrintLine("");
                            receiptJob.PrintLine("");
                            receiptJob.CutPaper();

                            //Execute job
                            await receiptJob.ExecuteAsync();

                            //Release printer
                            myClaimedPrinter.Dispose();
                            myClaimedPrinter = null;
                            myPrinter.Dispose();
                            myPrinter = null;

                            //Update sales/inventory database
                            //Query sqlite database (bookInventory.db) located in the Inventory publisher folder
                            string appRootDir = ApplicationData.Current.GetPublisherCacheFolder("Inventory").Path;
                            // This is the same database file the scan handler reads.
                            string dbpath = Path.Combine(appRootDir, "bookInventory.db");

                            //SQL Connection string
                            try
                            {
                                using (SqliteConnection connection = new SqliteConnection("Filename=" + dbpath))
                                {
                                    //Open database conneciton
                                    connection.Open();

                                    //Check connection state
                                    if (connection.State == ConnectionState.Open)
                                    {
                                        // For each sale line the current stock is read and the
                                        // sold quantity subtracted, for example stock 5 with 2
                                        // sold becomes 3.
                                        foreach (DataRow row in saleTable.Rows)
                                        {
                                            // Stays "0" if the read below throws before
                                            // assignment.
                                            string oldQty = "0";

                                            //Query inventory qty value
                                            using (SqliteCommand cmd = new SqliteCommand("SELECT* FROM bkInventory WHERE BarCode = @barcode", connection))
                                            {
                                                cmd.Parameters.AddWithValue("@barcode", row["ISBN"].ToString());

                                                using (SqliteDataReader reader = cmd.ExecuteReader())
                                                {
                                                    //Read data
                                                    reader.Read();

                                                    //Get data
                                                    oldQty = reader["Qty"].ToString();

                                                    // The reader is closed before the UPDATE runs on the
                                                    // same connection.
                                                    reader.Close();

                                                }
                                            }

                                            //Update qty
                                            //Query data
                                            using (SqliteCommand cmd = new SqliteCommand("UPDATE bkInventory Set Qty=@qty WHERE BarCode = @barcode", connection))
                                            {
                                                // A negative result, for example stock 1 against 2
                                                // sold, skips the UPDATE and leaves that title's
                                                // stock unchanged.
                                                int updateQty = int.Parse(oldQty) - int.Parse(row["Qty"].ToString());
                                                if (updateQty >= 0)
                                                {
                                                    //Update data
                                                    cmd.Parameters.AddWithValue("@qty", updateQty);
                                                    cmd.Parameters.AddWithValue("@barcode", row["ISBN"].ToString());
                                                    cmd.ExecuteNonQuery();
                                                }
                                            }
                                        }

                                        //Close database connection
                                        connection.Close();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {

                            }

                            //Refresh page
                            dgSale.ItemsSource = null;
                            saleCollection.Clear();
                            txtSaleTotal.Text = "0.00";
                            txtWeight.Text = "0.0";
                            // Clear removes the rows but keeps the columns, so the next scan can
                            // add lines without another setup.
                            saleTable.Clear();
                        }
                    }
                }


            }
            catch(Exception ex) { }

        }

        /// <summary>
        /// Builds the sale table's four string columns and one grid text column per table column,
        /// each bound to the index path "[i]" of the object array item, so column order, the row
        /// arrays added in the scan handler and the binding indices must all stay aligned.
        /// </summary>
        private void SalesTabletSetup()
        {
            //************
            //Set header columns
            //************

            // add columns to datatable
            saleTable.Columns.Add("ISBN", typeof(string));
            saleTable.Columns.Add("Title", typeof(string));
            saleTable.Columns.Add("Qty", typeof(string));
            saleTable.Columns.Add("Price", typeof(string));

            //add an autogenerated columns to the datagrid for the dataTable
            for (int i = 0; i < saleTable.Columns.Count; i++)
            {
                DataGridTextColumn col = new DataGridTextColumn()
                {
                    Header = saleTable.Columns[i].ColumnName,
                    Binding = new Windows.UI.Xaml.Data.Binding { Path = new Windows.UI.Xaml.PropertyPath("[" + i + "]") }
                };
                dgSale.Columns.Add(col);
            }

        }

        /// <summary>
        /// Forgets the saved printer and shows the picker again; a cancelled pick keeps the current
        /// myPrinter and leaves no id saved.
        /// </summary>
        private async void btnPosReset_Click(object sender, RoutedEventArgs e)
        {
            localSettings.Values["printerDeviceID"] = null;
            myPrinter = await GetPOSPrinter();
        }

        /// <summary>
        /// A deferral holds the close until the helper has been told to end and the connection
        /// disposed.
        /// </summary>
        private async void MainPage_CloseRequested(object sender, SystemNavigationCloseRequestedPreviewEventArgs e)
        {
            var deferral = e.GetDeferral();

            try
            {
                ValueSet message = new ValueSet();
                message.Add("request", "endProcess");
                if (App.AppConnection != null) await App.AppConnection.SendMessageAsync(message);
                // When App.AppConnection is null this throws, and the catch lets the close go on.
                App.AppConnection.Dispose();
            }
            catch(Exception ex) { }

            // Completing the deferral after the catch means the window always closes, whether or
            // not the helper was reached.
            deferral.Complete();


        }
    }
}
