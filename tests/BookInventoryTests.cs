/*
 * Runs the built inventory app against a fresh data folder and reads the grid the shell prints for
 * it. The tests check the four books the first start seeds and the database file that start
 * creates.
 */
using Xunit;

namespace Tests
{
    public class BookInventoryTests
    {
        static string Start(string dataHome) => App.Run("BookInventory", "BookInventory", dataHome, "close");

        [Fact]
        public void Start_CreatesInventoryAndShowsItsFourBooks()
        {
            string home = Built.TempDir();
            var rows = App.Rows(Start(home), "dgBookInventory");
            Assert.Equal(new[]
            {
                "Index | ISBN | Title | Qty | Price",
                "1 | 9780985946197 | Professionals Guide to POS for .NET | 10 | 34.99",
                "2 | 9780991188727 | Starter Guide for Windows 10 Enterprise | 5 | 64.95",
                "3 | 9780991188734 | Java and Eclipse for Computer Science | 20 | 99.95",
                "4 | 9780984280124 | The PC Handbook | 100 | 9.95",
            }, rows);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(home, "Publishers", "Inventory", "bookInventory.db")));
        }

        [Fact]
        public void SecondStart_ShowsTheSameFourRows()
        {
            string home = Built.TempDir();
            Start(home);
            // Starting twice on the same folder still gives the header and four rows, so the
            // second start does not seed the books again.
            var rows = App.Rows(Start(home), "dgBookInventory");
            Assert.Equal(5, rows.Count);
            Assert.StartsWith("4 | 9780984280124", rows[4]);
        }
    }
}
