/*
 * Runs the picker and watcher versions of the printer and cash-drawer app on scripted input and
 * reads what each device reports back. Device output appears as lines prefixed with the device
 * name and "> ". Printed turns those lines into the list a device received, which is compared with
 * the expected receipt. The picker app keeps the chosen devices in its home directory, so a second
 * run from the same home reuses them.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class PrinterAppTests
    {
        /// <summary>
        /// The prefix is the device name plus "&gt; ", which is why two extra characters are
        /// skipped. For device "drawer drawer-1", the line "drawer drawer-1&gt; opened" yields
        /// "opened".
        /// </summary>
        static string[] Printed(string output, string device) =>
            output.Split('\n').Where(l => l.StartsWith(device + "> ")).Select(l => l.Substring(device.Length + 2)).ToArray();

        /// <summary>
        /// The message text is followed by six blank lines and then the cut marker: the full
        /// sequence a printer gets for one print job.
        /// </summary>
        static readonly string[] Receipt = { "Hello receipt", "", "", "", "", "", "", "-- cut --" };

        [Fact]
        public void DevicePicker_SavesBothDevices_PrintsAndOpensDrawer_NextStartUsesSavedIds()
        {
            string home = Built.TempDir();
            // The two picks choose the printer and the drawer, and both choices are saved under
            // home for the next run.
            string output = App.Run("PrinterCDDevicePicker", "PrinterCD_DevicePicker", home,
                "click btnShowPicker", "pick 1", "pick 1", "type txtPrinterMSG Hello receipt", "click btnPrint", "click btnOpenCashDrawer");
            Assert.Equal(Receipt, Printed(output, "printer printer-1"));
            Assert.Equal(new[] { "opened" }, Printed(output, "drawer drawer-1"));
            // The status field accumulates each step of the print job, so matching the whole line
            // up to the newline pins the order of those steps.
            Assert.Contains("txtStatus: Printer Found printer-1 Printer is claimed and enabled Print job completed. Printer released\n", output);
            Assert.EndsWith(" Cash Drawer found Cash Drawer is claimed and enabled Cash drawer open. Cash drawer released", App.Last(output, "txtStatus"));

            output = App.Run("PrinterCDDevicePicker", "PrinterCD_DevicePicker", home,
                "type txtPrinterMSG Hello receipt", "click btnPrint", "click btnOpenCashDrawer");
            Assert.DoesNotContain("picker:", output);
            Assert.Equal(Receipt, Printed(output, "printer printer-1"));
            Assert.Equal(new[] { "opened" }, Printed(output, "drawer drawer-1"));
        }

        [Fact]
        public void Print_WithNoSavedPrinter_OpensPicker_DismissedEndsInPrinterNotFound()
        {
            // A fresh home has no saved printer, so printing opens the picker. Dismissing it must
            // leave nothing printed.
            string output = App.Run("PrinterCDDevicePicker", "PrinterCD_DevicePicker", Built.TempDir(), "click btnPrint", "dismiss");
            Assert.Contains("picker:\n  1: Receipt Printer (printer-1)", output);
            Assert.Equal("Printer Not Found", App.Last(output, "txtStatus"));
            Assert.Empty(Printed(output, "printer printer-1"));
        }

        [Fact]
        public void DeviceWatcher_ClaimsBoth_PrintsOpensDrawer_AndReportsRemovals()
        {
            string output = App.Run("PrinterCDDeviceWatcher", "PrinterCD_DeviceWatcher", Built.TempDir(),
                "type txtPrinterMSG Hello receipt", "click btnPrint", "click btnOpenCashDrawer", "detach printer-1");
            Assert.Contains("txtStatus: Found printer: Receipt Printer | printer-1 Printer is claimed and enabled\n", output);
            Assert.Contains("txtStatus: Found cash drawer Cash Drawer | drawer-1 Cash Drawer is claimed and enabled\n", output);
            Assert.Equal(Receipt, Printed(output, "printer printer-1"));
            Assert.Equal(new[] { "opened" }, Printed(output, "drawer drawer-1"));
            Assert.Equal("Printer Removed: printer-1", App.Last(output, "txtStatus"));
            // Drawer removal is checked in a separate run with a fresh home, so the printer detach
            // above has no bearing on it.
            output = App.Run("PrinterCDDeviceWatcher", "PrinterCD_DeviceWatcher", Built.TempDir(), "detach drawer-1");
            Assert.Equal("Cash Drawer Removed: drawer-1", App.Last(output, "txtStatus"));
        }

        [Fact]
        public void DeviceWatcher_RetainsClaimsWhenAnotherAppAsks()
        {
            // Each device is contended by another app before any output. The app keeps its claims,
            // so printing and opening the drawer still reach the devices.
            string output = App.Run("PrinterCDDeviceWatcher", "PrinterCD_DeviceWatcher", Built.TempDir(),
                "contend printer-1", "contend drawer-1", "type txtPrinterMSG Hello receipt", "click btnPrint", "click btnOpenCashDrawer");
            Assert.Contains("printer-1 retained by its claim", output);
            Assert.Contains("drawer-1 retained by its claim", output);
            Assert.Equal(Receipt, Printed(output, "printer printer-1"));
            Assert.Equal(new[] { "opened" }, Printed(output, "drawer drawer-1"));
        }
    }
}
