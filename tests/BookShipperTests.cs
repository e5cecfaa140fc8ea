/*
 * Drives the shipping app through shell input lines, one process per run, and checks its grids,
 * totals, status text, printed receipt and the stock left in the database. Each home starts from a
 * copy of the seeded inventory database. A scale process is attached only where a weight is
 * needed. The scanner choice carries from one run to the next through the shared folder.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class BookShipperTests
    {
        const string Starter = "9780991188727", Java = "9780991188734", Handbook = "9780984280124";

        /// <summary>
        /// Without a port, the configuration points at a path inside a new empty folder, so no
        /// scale answers there.
        /// </summary>
        static AppSession Start(string home, string port = null) => new AppSession("BookShipper", "BookShipper", home,
            ScaleBridgeTests.Configuration(port ?? Path.Combine(Built.TempDir(), "no-scale")));

        /// <summary>Starts 005, picks the scanner if the picker opens, and sends the input.</summary>
        static string Run(string home, params string[] input)
        {
            using var app = Start(home);
            foreach (string line in input) app.Send(line);
            return app.Close();
        }

        /// <summary>
        /// Keeps only the printer's lines and strips their prefix, which is 19 characters long.
        /// </summary>
        static string[] Printed(string output) =>
            output.Split('\n').Where(l => l.StartsWith("printer printer-1> ")).Select(l => l.Substring(19)).ToArray();

        [Fact]
        public void Scanner_PickIsSaved_AndClaimedOnNextStartWithoutPicker()
        {
            string home = Inventory.NewHome();
            string output = Run(home, "pick 1", "scan " + Handbook);
            Assert.Contains("picker:\n  1: Barcode Scanner (scanner-1)", output);
            Assert.Equal(2, App.Rows(output, "dgSale").Count);
            output = Run(home, "scan " + Handbook);
            Assert.DoesNotContain("picker:", output);
            Assert.Equal(2, App.Rows(output, "dgSale").Count);
        }

        [Fact]
        public void Sale_AddsAndRaisesLines_TotalsReadAsMoney_RemoveToZeroLeavesGrid()
        {
            // The barcode with 99 appended matches no book and adds nothing. Three scans of the
            // same book make one line of quantity 3 priced 3 × 99.95 = 299.85, and the total is
            // 299.85 + 64.95 + 9.95 = 374.75.
            string output = Run(Inventory.NewHome(), "pick 1", "scan " + Java + "99", "scan " + Java, "scan " + Java,
                "scan " + Starter, "scan " + Handbook, "show");
            Assert.Equal(new[] { "ISBN | Title | Qty | Price",
                Java + " | Java and Eclipse for Computer Science | 3 | 299.85",
                Starter + " | Starter Guide for Windows 10 Enterprise | 1 | 64.95",
                Handbook + " | The PC Handbook | 1 | 9.95" }, App.Rows(output, "dgSale"));
            Assert.Equal("374.75", App.Last(output, "txtSaleTotal"));

            // After rbRemove, each scan takes one copy off: the Java line goes from 1 to 0 and
            // leaves the grid, and the handbook drops from 2 to 1.
            output = Run(Inventory.NewHome(), "pick 1", "scan " + Java, "scan " + Handbook, "scan " + Handbook,
                "click rbRemove", "scan " + Java, "scan " + Handbook);
            Assert.Equal(new[] { "ISBN | Title | Qty | Price", Handbook + " | The PC Handbook | 1 | 9.95" }, App.Rows(output, "dgSale"));
            Assert.Equal("9.95", App.Last(output, "txtSaleTotal"));
        }

        [Fact]
        public void Sale_StopsAtTheStock_AndRefusesABookWithNone()
        {
            string home = Inventory.NewHome();
            Inventory.SetQty(home, Handbook, 0);
            // With five copies of the Starter book in stock, six scans stop at 5 × 64.95 = 324.75,
            // and the sixth scan sets the status.
            var input = new[] { "pick 1" }.Concat(Enumerable.Repeat("scan " + Starter, 6)).ToList();
            string output = Run(home, input.ToArray());
            Assert.Equal(Starter + " | Starter Guide for Windows 10 Enterprise | 5 | 324.75", App.Rows(output, "dgSale")[1]);
            Assert.Equal("No more inventory", App.Last(output, "txtbStatus"));
            output = Run(home, "scan " + Handbook);
            Assert.Equal("No inventory", App.Last(output, "txtbStatus"));
            Assert.Single(App.Rows(output, "dgSale"));
        }

        [Fact]
        public void GetWeight_ShowsTheScalesWeight()
        {
            using var scale = new ScaleStandIn("2.50");
            using var app = Start(Inventory.NewHome(), scale.PortPath);
            app.WaitFor("Sending response: 'scaleReady'");
            app.Send("dismiss");
            app.Send("click btnGetWeight");
            app.WaitFor("txtWeight: 2.50");
        }

        [Fact]
        public void PrintReceipt_PrintsSale_TakesItOffTheStock_AndClears_SelectPrinterPicksAgain()
        {
            string home = Inventory.NewHome();
            string output = Run(home, "pick 1", "scan " + Java, "scan " + Java, "scan " + Handbook, "click btnPrintReceipt", "pick 1", "click btnPosReset");
            string[] receipt = Printed(output);
            Assert.Equal("             ACME Bookstore", receipt[0]);
            Assert.StartsWith("Date: ", receipt[3]);
            // From index 5 the receipt holds each book's title, then its barcode, quantity and
            // line price (2 × 99.95 = 199.90), then the total 199.90 + 9.95 = 209.85.
            Assert.Equal(new[] { "Java and Eclipse for Computer Science", Java + "  QTY: 2  199.90", "The PC Handbook", Handbook + "  QTY: 1  9.95",
                "", "Sales Total:           $ 209.85", "", "", "Total Shipping Weight (lbs): 0.0" }, receipt.Skip(5).Take(9));
            Assert.Equal("-- cut --", receipt.Last());
            // Printing takes the sold copies off the stock: 20 − 2 = 18 and 100 − 1 = 99.
            Assert.Equal(18, Inventory.Qty(home, Java));
            Assert.Equal(99, Inventory.Qty(home, Handbook));
            Assert.Single(App.Rows(output, "dgSale"));
            Assert.Equal("0.00", App.Last(output, "txtSaleTotal"));
            // Three pickers open: the scanner at start, the printer on the first print, and the
            // printer again after btnPosReset.
            Assert.Equal(3, output.Split("picker:").Length - 1);
        }

        [Fact]
        public void PrintReceipt_LeavesAStockThatWouldGoBelowZero()
        {
            string home = Inventory.NewHome();
            using var app = Start(home);
            foreach (string line in new[] { "pick 1", "scan " + Starter, "scan " + Starter, "scan " + Handbook }) app.Send(line);
            // Waiting for the total (2 × 64.95 + 9.95 = 139.85) makes sure all three scans are in
            // before the stock is lowered under the running app.
            app.WaitFor("txtSaleTotal: 139.85");
            Inventory.SetQty(home, Starter, 1);
            app.Send("click btnPrintReceipt");
            app.Send("pick 1");
            app.Close();
            // A stock of 1 would go to −1, so that line is left at 1, while the handbook line is
            // still taken off.
            Assert.Equal(1, Inventory.Qty(home, Starter));
            Assert.Equal(99, Inventory.Qty(home, Handbook));
        }

        [Fact]
        public void Close_EndsTheServiceAndTheApp()
        {
            using var scale = new ScaleStandIn("2.50");
            using var app = Start(Inventory.NewHome(), scale.PortPath);
            app.WaitFor("Sending response: 'scaleReady'");
            var service = Process.GetProcessById(app.FullTrustProcessId().Value);
            string output = app.Close();
            Assert.Contains("Received message 'request' with value 'endProcess'", output);
            Assert.True(service.WaitForExit(5000));
        }
    }
}
