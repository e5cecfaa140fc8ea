/*
 * Runs the barcode picker, barcode watcher, magnetic stripe reader watcher and camera scanner apps
 * on scripted input, each from a fresh home. Scan, swipe, status and contend lines feed events to
 * the claimed device. The checks read the rows added to each app's list and its last status.
 */
using Xunit;

namespace Tests
{
    public class ScannerAppTests
    {
        /// <summary>
        /// Every call gets a new temp home, so the picker always starts with no saved scanner.
        /// </summary>
        static string Run002(params string[] input) =>
            App.Run("BarcodeDevicePicker", "Barcode_DevicePicker", Built.TempDir(), input);

        [Fact]
        public void BarcodePicker_PickClaims_ScanAddsLabelDataSymbology_StatusAndContendShow()
        {
            string output = Run002("pick 1", "scan 9780985946197 104", "status scanner-1 Offline 7", "contend scanner-1");
            Assert.Contains("txtStatus: Scanner Device Found: scanner-1 Claimed", output);
            // One scan with a second argument adds three rows: the label, the data, and that
            // argument, 104, as the symbology.
            Assert.Equal(new[] { "0: 9780985946197", "1: 9780985946197", "2: 104" }, App.Rows(output, "lstItems"));
            Assert.Contains("txtStatus: Status: Offline 7", output);
            Assert.Equal("Event ReleaseDeviceRequested received. Retaining the barcode scanner.", App.Last(output, "txtStatus"));
        }

        [Fact]
        public void BarcodePicker_Dismissed_ShowsErrorAndScannerNotFound()
        {
            string output = Run002("dismiss");
            // With the picker dismissed there is no scanner. The status starts with the exception
            // message, and the output also notes that the scanner was not found.
            Assert.StartsWith("Error getting device: System.NullReferenceException", App.Last(output, "txtStatus"));
            Assert.Matches(@"GetBarcodeScanner\(\) in .* Scanner not found\n", output);
        }

        [Fact]
        public void BarcodePicker_PickAgain_KeepsOneClaimScanning()
        {
            string output = Run002("pick 1", "click btnShowPicker", "pick 1", "scan 42");
            // Picking the same scanner again must claim it only once. Three rows from one scan
            // show that each scan is still added only once.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "Scanner Device Found: scanner-1 Claimed"));
            Assert.Equal(3, App.Rows(output, "lstItems").Count);
        }

        [Fact]
        public void BarcodeWatcher_ListsScanners_TapClaimsOnlyTheTappedOne_ScansAndStatusAdded_DetachRemovesRow()
        {
            string output = App.Run("BarcodeDeviceWatcher", "Barcode_DeviceWatcher", Built.TempDir(),
                "attach scanner Handheld Scanner", "detach camera-scanner-1", "tap lstDevice 0", "tap lstDevice 1",
                "scan ABC", "status scanner-2 Online 3", "contend scanner-2");
            Assert.Equal(new[] { "0: Barcode Scanner", "1: Handheld Scanner" }, App.Rows(output, "lstDevice"));
            Assert.Contains("txtStatus: Scanner Device selected: scanner-2 Claimed", output);
            Assert.Equal(new[] { "0: ABC", "1: Scanner status: Online 3" }, App.Rows(output, "lstItems"));
            Assert.Equal("Event ReleaseDeviceRequested received. Retaining the barcode scanner.", App.Last(output, "txtStatus"));
        }

        [Fact]
        public void MsrWatcher_ClaimsReader_ShowsBankAamvaAndVendorCards_StatusContendAndRemoval()
        {
            string output = App.Run("MSRDeviceWatcher", "MSR_DeviceWatcher", Built.TempDir(),
                "wait 0.5",
                "swipe %B4111111111111111^DOE/JOHN^2512101?|;4111111111111111=2512101?||",
                "swipe %WASEATTLE^DOE$JOHN$Q^123 MAIN ST^?|;636045DOEJ123456=2512199001019?|%0198101      C NONE          M510180BRNBLU?|",
                "swipe ABC|DEF||JKL", "status msr-1 Authenticated 3");
            Assert.Contains("txtStatus: Found MSR: Magnetic Stripe Reader | msr-1 Claimed", output);
            // Rows 0 to 2 come from the bank card, 3 and 4 from the AAMVA card, and 5 to 8 from
            // the vendor card. The vendor card's empty field between two bars is kept as an empty
            // row 7, and the status line adds row 9.
            Assert.Equal(new[] { "0: 4111111111111111", "1: JOHN", "2: DOE", "3: BLU", "4: DOEJ123456",
                "5: ABC", "6: DEF", "7: ", "8: JKL", "9: MSRStatus: Authenticated 3" }, App.Rows(output, "lstMSRData"));
            output = App.Run("MSRDeviceWatcher", "MSR_DeviceWatcher", Built.TempDir(), "wait 0.5", "contend msr-1", "detach msr-1");
            Assert.Contains("txtStatus: Event ReleaseDeviceRequested received. Retaining the MSR.", output);
            Assert.Equal("MSR Removed: msr-1", App.Last(output, "txtStatus"));
        }

        [Fact]
        public void CameraScanner_ClaimedWithPreview_ScansAndStatus_PlainScannerHasNoPreview()
        {
            string output = App.Run("WebCAMScannerDevicePicker", "WebCAMScanner_DevicePicker", Built.TempDir(),
                "pick 2", "scan ABC-123", "status camera-scanner-1 Online");
            Assert.Contains("txtStatus: Scanner claimed", output);
            Assert.Equal("[preview of camera camera-1]", App.Last(output, "ceWEBCAM1"));
            Assert.Equal(new[] { "0: ABC-123" }, App.Rows(output, "lstItems"));
            Assert.Equal("Scanner status: Online 0", App.Last(output, "txtStatus"));
            // Picking the first device in a new run gives a scanner without a preview, so the
            // preview field stays empty.
            output = App.Run("WebCAMScannerDevicePicker", "WebCAMScanner_DevicePicker", Built.TempDir(), "pick 1");
            Assert.Equal("Scanner claimed", App.Last(output, "txtStatus"));
            Assert.Equal("", App.Last(output, "ceWEBCAM1"));
        }
    }
}
