/*
 * Drives the inventory-scanner app with scripted input lines and checks the last value each field
 * shows. Runs that share one home directory see each other's saved scanner choice and stock
 * counts. Later runs in a test therefore check what earlier runs stored.
 */
using Xunit;

namespace Tests
{
    public class InvScannerTests
    {
        static string Run(string home, params string[] input) => App.Run("InvScanner", "InvScanner", home, input);

        [Fact]
        public void Browse_ScanAndCount_ThenSavedScannerIsClaimedOnNextStart()
        {
            string home = Inventory.NewHome();
            string output = Run(home, "pick 1", "click btnRecordLeft", "click btnRecordRight", "click btnRecordRight",
                "click btnRecordRight", "click btnRecordRight");
            Assert.Contains("txtBookTitle: Professionals Guide to POS for .NET", output);
            Assert.Equal("The PC Handbook", App.Last(output, "txtBookTitle"));

            // This second run reuses the home, so no picker appears, and the increment scan
            // continues from the count stored there.
            output = Run(home, "scan 978099118872799", "click rbIncrement", "scan 9780991188727");
            Assert.DoesNotContain("picker:", output);
            Assert.Equal("Starter Guide for Windows 10 Enterprise", App.Last(output, "txtBookTitle"));
            Assert.Equal("6", App.Last(output, "txtQTY"));

            // Attaching another scanner and opening the picker by hand replaces the saved choice.
            // The count then drops from 6 to 5, which shows the earlier increment was kept.
            output = Run(home, "click btnRecordRight", "attach scanner Handheld", "click btnShowPicker", "pick 3", "click rbDecrement", "scan 9780991188727");
            Assert.Contains("picker:", output);
            Assert.Equal("5", App.Last(output, "txtQTY"));
        }

        [Fact]
        public void StartBeforeTheInventoryExists_ShowsThePageWithEmptyFields()
        {
            // An empty temporary home has no inventory yet. The page must still show with an empty
            // title instead of reporting a missing table.
            string output = Run(Built.TempDir(), "pick 1", "click btnRecordRight");
            Assert.Equal("", App.Last(output, "txtBookTitle"));
            Assert.DoesNotContain("no such table", output);
        }

        [Fact]
        public void Decrement_StopsAtZero()
        {
            string home = Inventory.NewHome();
            var input = new System.Collections.Generic.List<string> { "pick 1", "click rbDecrement" };
            for (int i = 0; i < 6; i++) input.Add("scan 9780991188727");
            Assert.Equal("0", App.Last(Run(home, input.ToArray()), "txtQTY"));
            // This new run from the same home checks that the count stayed at zero once it was
            // saved.
            Assert.Equal("0", App.Last(Run(home, "scan 9780991188727"), "txtQTY"));
        }
    }
}
