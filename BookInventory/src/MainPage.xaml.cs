using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Threading.Tasks;
using Windows.Storage;
using Microsoft.Data.Sqlite;

namespace BookInventory
{
    public sealed partial class MainPage
    {
        /// <summary>
        /// Not reset between calls, so a second FillDataGrid would start after the last row read
        /// and add nothing.
        /// </summary>
        long recordIndex = 1;
        private DataTable inventoryTable = new DataTable();
        private ObservableCollection<object> inventoryCollection = new ObservableCollection<object>();

        public MainPage()
        {
            InitializeComponent();
            // FillDataGrid runs on the UI thread once CreateDatabase has finished, so the file and
            // its rows exist when the grid is filled.
            CreateDatabase().ContinueWith(created => FillDataGrid(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        // Create a sample database file with accompanying table and four rows
        public static async Task CreateDatabase()
        {
            try
            {
                // Create the database file in local cache folder that application has access
                StorageFolder cacheDirectory = ApplicationData.Current.GetPublisherCacheFolder("Inventory");
                // ReplaceExisting empties any earlier file on each start, so the table is always
                // created fresh and the four rows are never duplicated.
                await cacheDirectory.CreateFileAsync("bookInventory.db", CreationCollisionOption.ReplaceExisting);
                // Obtain the filepath to use for connection object
                string cacheFilePath = System.IO.Path.Combine(cacheDirectory.Path, "bookInventory.db");
                using (SqliteConnection db = new SqliteConnection($"Filename={cacheFilePath}"))
                {
                    db.Open();
                    // Create table and insert some test rows
                    String tableCommand = "CREATE TABLE IF NOT EXISTS bkInventory (Item INTEGER PRIMARY KEY," +
                         " BookTitle NVARCHAR(300) NULL,BarCode NVARCHAR(20) NULL,Price REAL NULL, Qty INTEGER NULL)";

                    SqliteCommand createTable = new SqliteCommand(tableCommand, db);
                    // ExecuteReader runs the statement; the returned reader is not read or
                    // disposed here.
                    createTable.ExecuteReader();
                    // Item is INTEGER PRIMARY KEY and left out of the insert, so SQLite numbers
                    // the rows 1 to 4 in order; FillDataGrid relies on this.
                    SqliteCommand insertCommand = new SqliteCommand("INSERT INTO bkInventory " +
                        "(BookTitle, BarCode, Price, Qty)  Values " +
                        "(@bt1, @bc1, @pr1,@qty1), (@bt2, @bc2, @pr2,@qty2), (@bt3, @bc3, @pr3,@qty3), (@bt4, @bc4, @pr4,@qty4)", db);
                    insertCommand.Parameters.AddWithValue("@bt1", "Professionals Guide to POS for .NET");
                    insertCommand.Parameters.AddWithValue("@bc1", "9780985946197");
                    insertCommand.Parameters.AddWithValue("@pr1", 34.99);
                    insertCommand.Parameters.AddWithValue("@qty1", 10);

                    insertCommand.Parameters.AddWithValue("@bt2", "Starter Guide for Windows 10 Enterprise");
                    insertCommand.Parameters.AddWithValue("@bc2", "9780991188727");
                    insertCommand.Parameters.AddWithValue("@pr2", 64.95);
                    insertCommand.Parameters.AddWithValue("@qty2", 5);

                    insertCommand.Parameters.AddWithValue("@bt3", "Java and Eclipse for Computer Science");
                    insertCommand.Parameters.AddWithValue("@bc3", "9780991188734");
                    insertCommand.Parameters.AddWithValue("@pr3", 99.95);
                    insertCommand.Parameters.AddWithValue("@qty3", 20);

                    insertCommand.Parameters.AddWithValue("@bt4", "The PC Handbook");
                    insertCommand.Parameters.AddWithValue("@bc4", "9780984280124");
                    insertCommand.Parameters.AddWithValue("@pr4", 9.95);
                    insertCommand.Parameters.AddWithValue("@qty4", 100);

                    insertCommand.ExecuteReader();
                    db.Close();
                    //database file will not be available unless we pause to write records to it
                    System.Threading.Thread.Sleep(10000);

                }
            }
            catch(Exception ex)
            {
                Debug.WriteLine("Error attempting to create file: " + ex.ToString());
            }
        }

        //Fill Datagrid with records from inventory database table
        private void FillDataGrid()
        {
            //Create columns in Datable
            inventoryTable.Columns.Add("Index", typeof(string));
            inventoryTable.Columns.Add("ISBN", typeof(string));
            inventoryTable.Columns.Add("Title", typeof(string));
            // All columns are strings, so Qty and Price show as text, for example 34.99 as
            // "34.99".
            inventoryTable.Columns.Add("Qty", typeof(string));
            inventoryTable.Columns.Add("Price", typeof(string));

            //Configure Datagrid
            for (int index = 0; index < inventoryTable.Columns.Count; index++)
            {
                // Each grid column binds to its position in the row's object array, for example
                // [2] for Title, so the column order here must match the order values are added to
                // the rows.
                dgBookInventory.Columns.Add(
                    new Microsoft.Toolkit.Uwp.UI.Controls.DataGridTextColumn
                    {
                        Header = inventoryTable.Columns[index].ColumnName,
                        Binding = new Windows.UI.Xaml.Data.Binding { Path = new Windows.UI.Xaml.PropertyPath($"[{index}]") }
                    }
                );
            }

            //Read records from database and add records to Datatable and Collection
            StorageFolder cacheDirectory = ApplicationData.Current.GetPublisherCacheFolder("Inventory");
            string cacheFilePath = System.IO.Path.Combine(cacheDirectory.Path, "bookInventory.db");
            try
            {
                //Read database file and append all records to Datatable
                using (SqliteConnection db = new SqliteConnection($"Filename={cacheFilePath}"))
                {
                    db.Open();
                    // The state is compared by its name; only an open connection runs the queries.
                    if (db.State.ToString() == "Open")
                    {
                        //Find all records 
                        using (SqliteCommand countRecords = new SqliteCommand("SELECT COUNT(Item) FROM bkInventory", db))
                        {
                            Int64 lastRecord = (Int64)countRecords.ExecuteScalar();
                            // Rows are fetched by Item from 1 up to the row count, which works
                            // only while Item values run 1..N without gaps; after a delete, a
                            // missing Item would make Read return false and the indexer throw.
                            while (recordIndex <= lastRecord)
                            {
                                //Read each record in database
                                using (SqliteCommand readData = new SqliteCommand("SELECT* FROM bkInventory WHERE Item = @item", db))
                                {
                                    readData.Parameters.AddWithValue("@item", recordIndex);
                                    using (SqliteDataReader query = readData.ExecuteReader())
                                    {
                                        // Read's result is not checked, so a missing row ends the
                                        // loop through the catch below.
                                        query.Read();
                                        //Get record details and display in row
                                        inventoryTable.Rows.Add(query["Item"].ToString(), query["BarCode"].ToString(),
                                            query["BookTitle"].ToString(), query["Qty"].ToString(), query["Price"].ToString());
                                    }
                                }
                                recordIndex += 1;
                            }
                        }
                    }
                    db.Close();
                    // Compile Rows to the collection
                    //Scan each column in all rows
                    foreach (DataRow datarow in inventoryTable.Rows)
                    {
                        // ItemArray gives each row as an object array, which the index bindings
                        // above read from.
                        inventoryCollection.Add(datarow.ItemArray);
                    }
                }
                ///Bind rows in collection to datagrid
                dgBookInventory.ItemsSource = inventoryCollection;
            }
            catch (Exception ex)
            {
                // Any failure leaves the grid without items and is only written to the debug
                // output.
                Debug.WriteLine("Exception: " + ex.ToString());
            }
        }

    }
}
