/*
 * Watches for point-of-service printers and cash drawers, claims and enables each one as it
 * appears, and lets two buttons print a receipt or open the drawer. The constructor starts two
 * DeviceWatchers. Each Added handler resolves the device by id, disposes any earlier claim, claims
 * the new device, subscribes to release requests and then enables it. Every step is reported in
 * txtStatus through the UI dispatcher, because watcher events are raised off the UI thread. The
 * button handlers work only through the claimed-device fields, which stay null until a claim
 * succeeds.
 */
using System;
using Windows.Devices.Enumeration;
using Windows.Devices.PointOfService;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace PrinterCD_DeviceWatcher
{
    public sealed partial class MainPage : Page
    {
        /// <summary>
        /// The unclaimed device objects serve only to obtain the claimed ones, and the claimed
        /// fields are the ones the button handlers check.
        /// </summary>
        PosPrinter myPrinter = null;
        ClaimedPosPrinter myClaimedPrinter = null;
        CashDrawer myCashDrawer = null;
        ClaimedCashDrawer myClaimedCD = null;

        /// <summary>
        /// Kept in fields so the watchers remain reachable after POSsetup returns, although no
        /// other member reads them.
        /// </summary>
        DeviceWatcher printerDevWatcher = null;
        DeviceWatcher cashdrawerDevWatcher = null;

        public MainPage()
        {
            this.InitializeComponent();
            // The watchers start during construction, so Added fires once for each matching device
            // already present and again for any that arrive later.
            POSsetup();
        }

        void POSsetup()
        {
            // get printer device selector
            String printerDeviceSelector = PosPrinter.GetDeviceSelector();

             
            
            // create device watcher
            printerDevWatcher = DeviceInformation.CreateWatcher(printerDeviceSelector);

            // start device discovery
            printerDevWatcher.Added += PrinterDevWatcher_Added;
            // Handlers are attached before Start so that no event from the initial enumeration is
            // missed.
            printerDevWatcher.Removed += PrinterDevWatcher_Removed;
            printerDevWatcher.Start();

            String cashdrawerDeviceSelector = CashDrawer.GetDeviceSelector();

            // create device watcher
            cashdrawerDevWatcher = DeviceInformation.CreateWatcher(cashdrawerDeviceSelector);

            // start device discovery
            cashdrawerDevWatcher.Added += CashdrawerDevWatcher_Added;
            cashdrawerDevWatcher.Removed += CashdrawerDevWatcher_Removed;
            cashdrawerDevWatcher.Start();

          
        }

        private async void CashdrawerDevWatcher_Removed(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                // Only the status text changes here, and myClaimedCD and myCashDrawer keep their
                // current values.
                txtStatus.Text = "Cash Drawer Removed: " + args.Id;

            });
        }

        private async void CashdrawerDevWatcher_Added(DeviceWatcher sender, DeviceInformation args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                // The status text is replaced with "=" so each newly found drawer starts a fresh
                // line, and the later steps append to it with "+=".
                txtStatus.Text = "Found cash drawer " + args.Name+" | "+args.Id;

            });

            // FromIdAsync can return null when the id no longer resolves to a usable drawer, which
            // the next check covers.
            // A drawer claimed for an earlier Added event is released before the new one is claimed.
            myClaimedCD?.Dispose();
            myCashDrawer = await CashDrawer.FromIdAsync(args.Id);

            if (myCashDrawer != null)
            {
                
                // The result is null when the drawer could not be claimed, which the next check
                // handles.
                this.myClaimedCD = await myCashDrawer.ClaimDrawerAsync();

                if (myClaimedCD != null)
                {
                    // Subscribed before enabling, so a release request from another app is
                    // answered as soon as the drawer is usable.
                    myClaimedCD.ReleaseDeviceRequested += MyClaimedCD_ReleaseDeviceRequested;

                    // Enable ClaimedCashDrawer so that it can receive and process events
                    if (await myClaimedCD.EnableAsync())
                    {
                        await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                        {
                            txtStatus.Text += " Cash Drawer is claimed and enabled";

                        });
                    }
                    else
                    {
                        await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                        {
                            txtStatus.Text += " Cash Drawer is NOT claimed and enabled";

                        });
                    }
                }
                else
                {
                    await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                    {
                        txtStatus.Text += " Cash Drawer not found";
                    });
                }
            }
            else
            {
                await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                {
                    txtStatus.Text += " Cash Drawer not found" ;
                });
            }
        }

        private async void MyClaimedCD_ReleaseDeviceRequested(ClaimedCashDrawer sender, object args)
        {
            // Retaining the device keeps this app's claim whenever another app asks for the
            // drawer, so the claim is held until it is disposed.
            await sender.RetainDeviceAsync();
        }

        private async void PrinterDevWatcher_Removed(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                txtStatus.Text = "Printer Removed: " + args.Id;

            });
        }

        private async void PrinterDevWatcher_Added(DeviceWatcher sender, DeviceInformation args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                // Each newly found printer overwrites the status line. The outcome of the claim is
                // then appended, but a failed lookup or claim replaces the line instead.
                txtStatus.Text = "Found printer: " + args.Name+" | "+args.Id;

            });

            // A printer claimed for an earlier Added event is released before the new one is claimed.
            myClaimedPrinter?.Dispose();
            myPrinter = await PosPrinter.FromIdAsync(args.Id);

            if (myPrinter != null)
            {
                this.myClaimedPrinter = await myPrinter.ClaimPrinterAsync();

                if (myClaimedPrinter != null)
                {
                    // As with the drawer, the release handler is wired before EnableAsync.
                    myClaimedPrinter.ReleaseDeviceRequested += MyClaimedPrinter_ReleaseDeviceRequested;

                    // Enable ClaimedPosPrinter so that it can receive and process events
                    if (await myClaimedPrinter.EnableAsync())
                    {
                        await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                        {
                            txtStatus.Text += " Printer is claimed and enabled";

                        });
                    }
                    else
                    {
                        await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                        {
                            txtStatus.Text += " Printer is NOT claimed and enabled";

                        });
                    }
                }
                else
                {
                    await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                    {
                        txtStatus.Text = "Claim Printer failed";
                    });
                }
            }
            else
            {
                await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                {
                    txtStatus.Text = "Printer Not Found";
                });
            }
        }

        private async void MyClaimedPrinter_ReleaseDeviceRequested(ClaimedPosPrinter sender, PosPrinterReleaseDeviceRequestedEventArgs args)
        {
            // Answers every release request by keeping the printer claimed.
            await sender.RetainDeviceAsync();
        }

        private async void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Until a printer has been claimed, a click does nothing and shows no message.
            if (myClaimedPrinter == null)
            {
                return;
            }

            // Create and populate a ReceiptPrintJob

            ReceiptPrintJob job = myClaimedPrinter.Receipt.CreateJob();
            // The message is followed by six empty lines, then a paper cut, all queued in the job
            // and sent together by ExecuteAsync.
            job.PrintLine(txtPrinterMSG.Text);
            job.PrintLine("");
            job.PrintLine("");
            job.PrintLine("");
            job.PrintLine("");
            job.PrintLine("");
            job.PrintLine("");
            job.CutPaper();

            // ExecuteAsync reports failure as false rather than throwing, and a successful print
            // leaves the status unchanged. The click handler already runs on the UI thread, so
            // txtStatus is set directly.
            if (!await job.ExecuteAsync())
            {
                txtStatus.Text = "Print failed";
            }
        }

        private async void btnOpenCashDrawer_Click(object sender, RoutedEventArgs e)
        {
            if (myClaimedCD == null)
            {
                return;
            }

            // The result of OpenDrawerAsync is not checked, so a drawer that fails to open leaves
            // no message in the status.
            await myClaimedCD.OpenDrawerAsync();
        }
    }
}
