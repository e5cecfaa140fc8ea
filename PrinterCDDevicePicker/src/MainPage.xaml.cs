/*
 * Lets the user pick a point-of-service receipt printer and a cash drawer through the system
 * device picker, and saves each chosen device ID in local app settings so later clicks reopen that
 * device by ID. Each button handler first resolves a device, from the saved ID if there is one and
 * from the picker otherwise. It then claims the device, retains the claim, enables it and performs
 * one action: printing a receipt or opening the drawer. The four device fields are shared between
 * the picker helpers and the handlers. Both the claimed and the plain device objects are disposed
 * and set to null once the enable attempt finishes.
 */
using System;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.PointOfService;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.Storage;
using Windows.Foundation;

namespace PrinterCD_DevicePicker
{
    /// <summary>
    /// An empty page that can be used on its own or navigated to within a Frame.
    /// </summary>
    /// <remarks>
    /// A POS printer is selected by using the device picker and the device ID is saved for future use.
    /// Click the Cash Drawer button to have the device picker list the available cash drawers.
    /// </remarks>
    public sealed partial class MainPage : Page
    {
        /// <summary>
        /// Plain device objects come from FromIdAsync, and the claimed ones give the exclusive
        /// access needed to print or open the drawer.
        /// </summary>
        PosPrinter myPrinter = null;
        ClaimedPosPrinter myClaimedPrinter = null;
        CashDrawer myCashDrawer = null;
        ClaimedCashDrawer myClaimedCD = null;
        ApplicationDataContainer localSettings = null;

        public MainPage()
        {
            this.InitializeComponent();

            //Stores the device ID between invocations of the app
            localSettings = ApplicationData.Current.LocalSettings;
        }

        // Gets the printer using the device picker.
        // The device ID of the selected printer is stored for future use.

        async Task<PosPrinter> GetPOSPrinter()
        {

            var devicePicker = new Windows.Devices.Enumeration.DevicePicker();
            // Limits the picker's list to devices matching the POS printer selector.
            devicePicker.Filter.SupportedDeviceSelectors.Add(PosPrinter.GetDeviceSelector());

            // A default Rect, zero-sized at the origin, is passed as the selection area the picker
            // is placed against.
            Rect rect = new Rect();
            var device = await devicePicker.PickSingleDeviceAsync(rect);
            try
            {
                // If the user dismisses the picker, device is null and device.Id throws the
                // NullReferenceException caught below. In that case nothing is saved and myPrinter
                // keeps its previous value.
                myPrinter = await PosPrinter.FromIdAsync(device.Id);
                // Settings persist between launches, so once this is set, btnPrint_Click reopens
                // this printer without showing the picker.
                localSettings.Values["printerDeviceID"] = device.Id;
            }
            catch (NullReferenceException ex)
            {
                txtStatus.Text = "Error getting device: " + ex.ToString();
            }

            // May be null when no printer has been obtained, which btnPrint_Click reports as
            // "Printer Not Found".
            return myPrinter;
        }

        // Gets the cash drawer using the device picker.

        async Task<CashDrawer> GetCashDrawer()
        {

            var devicePicker = new Windows.Devices.Enumeration.DevicePicker();
            devicePicker.Filter.SupportedDeviceSelectors.Add(CashDrawer.GetDeviceSelector());
            Rect rect = new Rect();
            var device = await devicePicker.PickSingleDeviceAsync(rect);
            try
            {
                myCashDrawer = await CashDrawer.FromIdAsync(device.Id);
                // Saved under a separate key from the printer, so each device type is remembered
                // independently.
                localSettings.Values["cashdrawerDeviceID"] = device.Id;
            }
            catch (NullReferenceException ex)
            {
                txtStatus.Text = "Error getting device: " + ex.ToString();
            }

            return myCashDrawer;
        }



        private async void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Any saved ID wins, so the picker appears here only on the first print;
            // btnShowPicker_Click is the way to choose again.
            if (localSettings.Values["printerDeviceID"] != null)
            {
                myPrinter = await PosPrinter.FromIdAsync(localSettings.Values["printerDeviceID"].ToString());
            }
            else
            {
                myPrinter = await GetPOSPrinter();
            }
            if (myPrinter != null)
            {
                txtStatus.Text = "Printer Found " + myPrinter.DeviceId;
                // Claiming alone is not enough to print. The claim is retained and then enabled,
                // and printing proceeds only if EnableAsync returns true.
                myClaimedPrinter = await myPrinter.ClaimPrinterAsync();
                if (myClaimedPrinter != null)
                {
                    await myClaimedPrinter.RetainDeviceAsync();
                    if (await myClaimedPrinter.EnableAsync())
                    {

                        txtStatus.Text += " Printer is claimed and enabled";

                        // The job prints the message, then six empty lines, then cuts, so the text
                        // is advanced past the cut.
                        var job = myClaimedPrinter.Receipt.CreateJob();
                        job.PrintLine(txtPrinterMSG.Text);
                        job.PrintLine("");
                        job.PrintLine("");
                        job.PrintLine("");
                        job.PrintLine("");
                        job.PrintLine("");
                        job.PrintLine("");
                        job.CutPaper();

                        //Print the job
                        bool printSuccess = await job.ExecuteAsync();
                        // On failure the status is replaced with "Print failed", but the release
                        // below still runs and appends its completion text.
                        if (!printSuccess)
                        {
                            txtStatus.Text = "Print failed";
                        }
                        // The claimed printer is disposed before the printer object it was claimed
                        // from.
                        myClaimedPrinter.Dispose();
                        myClaimedPrinter = null;
                        myPrinter.Dispose();
                        myPrinter = null;
                        txtStatus.Text += " Print job completed. Printer released";

                    }
                    else
                    {
                        // The claim is released here too, so a failed enable doesn't leave the
                        // printer held.
                        txtStatus.Text += " Printer is NOT claimed and enabled";
                        myClaimedPrinter.Dispose();
                        myClaimedPrinter = null;
                        myPrinter.Dispose();
                        myPrinter = null;
                    }


                }
                else
                {
                    txtStatus.Text = "Claim Printer failed";
                }
            }
            else
            {
                txtStatus.Text = "Printer Not Found";
            }
        }

        private async void btnOpenCashDrawer_Click(object sender, RoutedEventArgs e)
        {
            if (localSettings.Values["cashdrawerDeviceID"] != null)
            {
                myCashDrawer = await CashDrawer.FromIdAsync(localSettings.Values["cashdrawerDeviceID"].ToString());
            }
            else
            {
                myCashDrawer = await GetCashDrawer();
            }
            if (myCashDrawer != null)
            {
                // Unlike the printer path, status messages here are appended, so earlier text
                // stays visible.
                txtStatus.Text += " Cash Drawer found";

                myClaimedCD = await myCashDrawer.ClaimDrawerAsync();
                // A failed claim falls through with no status message and nothing disposed.
                if (myClaimedCD != null)
                {
                    await myClaimedCD.RetainDeviceAsync();
                    if (await myClaimedCD.EnableAsync())
                    {

                        txtStatus.Text += " Cash Drawer is claimed and enabled";

                        await myClaimedCD.OpenDrawerAsync();

                        // Released immediately after opening, so each click claims the drawer
                        // afresh.
                        myClaimedCD.Dispose();
                        myClaimedCD = null;
                        myCashDrawer.Dispose();
                        myCashDrawer = null;
                        txtStatus.Text += " Cash drawer open. Cash drawer released";

                    }
                    else
                    {
                        txtStatus.Text += " Cash Drawer is NOT claimed and enabled";
                        myClaimedCD.Dispose();
                        myClaimedCD = null;
                        myCashDrawer.Dispose();
                        myCashDrawer = null;
                    }


                }
                
            }
            else
            {
                txtStatus.Text += " Cash Drawer not found";
            }
        }

        /// <summary>
        /// Shows both pickers in turn, replacing both saved IDs; neither device is claimed here.
        /// </summary>
        private async void btnShowPicker_Click(object sender, RoutedEventArgs e)
        {
            myPrinter = await GetPOSPrinter();
            myCashDrawer = await GetCashDrawer();
        }
    }
}
