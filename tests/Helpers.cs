/*
 * Launches the built programs as child processes and collects what they print. Paths come from the
 * repository root and the build configuration. Each app gets its own data folder through
 * XDG_DATA_HOME, and its stdout and stderr are gathered into one text that App.Last and App.Rows
 * parse. Inventory builds the book database once by running the inventory app, copies it into each
 * new folder, and reads and writes quantities straight in SQLite.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests
{
    /// <summary>Paths of the built programs, found from the repository root.</summary>
    static class Built
    {
        public static readonly string Root = FindRoot();
        /// <summary>
        /// The test binaries sit in bin/&lt;configuration&gt;/&lt;framework&gt;, so the parent of
        /// the base folder names the configuration. For .../bin/Debug/net10.0/, the trimmed path's
        /// parent is Debug, and Dll then looks in that same configuration of the other project.
        /// </summary>
        public static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "POS.slnx"))) dir = dir.Parent;
            return dir.FullName;
        }

        public static string Dll(string project, string assembly) =>
            Path.Combine(Root, project, "bin", Configuration, "net10.0", assembly + ".dll");

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pos-" + Guid.NewGuid().ToString("N").Substring(0, 10));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>The scale stand-in on a pseudo-terminal, started as its user starts it.</summary>
    sealed class ScaleStandIn : IDisposable
    {
        readonly Process process;
        public string PortPath { get; }

        public ScaleStandIn(string load)
        {
            PortPath = Path.Combine(Built.TempDir(), "scale");
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(Built.Dll("stubs/ScaleDevice", "ScaleDevice"));
            start.ArgumentList.Add(PortPath);
            process = Process.Start(start);
            // Waits for the first line, so the process is up before the first load is typed.
            process.StandardOutput.ReadLine(); // "scale on PATH (...)"
            Load(load);
        }

        /// <summary>Types a line on the stand-in: a weight, or "motion".</summary>
        public void Load(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
            // Each typed line is answered by one output line, and reading it makes Load return
            // only after the process has taken the line.
            process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
        }
    }
}

namespace Tests
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>Starts a built app as its user does and feeds it shell input lines.</summary>
    static class App
    {
        public static string Run(string project, string assembly, string dataHome, params string[] input)
        {
            using var app = new AppSession(project, assembly, dataHome);
            foreach (string line in input) app.Send(line);
            return app.Close();
        }

        /// <summary>The last value the shell printed for a control: its line, or its indented lines.</summary>
        public static string Last(string output, string name)
        {
            string[] lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
            int at = Array.FindLastIndex(lines, l => l.StartsWith(name + ":"));
            if (at < 0) return null;
            string first = lines[at].Substring(name.Length + 1).Trim();
            if (first != "") return first;
            // When the name line is empty, the value is the block of following lines indented by
            // two spaces, with that indent removed. For "dgSale:" followed by "  ISBN | Title" and
            // "  1 | x", it gives those two lines joined by a newline.
            return string.Join("\n", lines.Skip(at + 1).TakeWhile(l => l.StartsWith("  ")).Select(l => l.Substring(2)));
        }

        /// <summary>
        /// A control that was never printed gives an empty list, and blank lines are dropped.
        /// </summary>
        public static List<string> Rows(string output, string name) =>
            (Last(output, name) ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries).ToList();
    }
}

namespace Tests
{
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>A running app: input lines sent one by one, its output collected as it comes.</summary>
    sealed class AppSession : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public AppSession(string project, string assembly, string dataHome, string posConfiguration = null)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Built.Dll(project, assembly));
            // The app keeps its data under XDG_DATA_HOME, which is why the tests find the database
            // at Publishers/Inventory under the folder passed here.
            start.Environment["XDG_DATA_HOME"] = dataHome;
            if (posConfiguration != null) start.Environment["POS_CONFIGURATION"] = posConfiguration;
            process = Process.Start(start);
            // Both streams are drained on their own threads, so neither pipe fills and stalls the
            // app; their lines land interleaved in one buffer.
            readers = new[] { Collect(process.StandardOutput), Collect(process.StandardError) };
        }

        readonly Thread[] readers;

        Thread Collect(StreamReader reader)
        {
            // Every append and every read of the buffer takes its lock, since both reader threads
            // and the test thread touch it.
            var thread = new Thread(() =>
            {
                string line;
                while ((line = reader.ReadLine()) != null) lock (output) output.Append(line).Append('\n');
            }) { IsBackground = true };
            thread.Start();
            return thread;
        }

        public string Output { get { lock (output) return output.ToString(); } }

        public void Send(string line) => process.StandardInput.WriteLine(line);

        /// <summary>Waits until the output holds the text, counting from the given number of occurrences.</summary>
        public void WaitFor(string text, int times = 1, int seconds = 30)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            // The text is escaped and its matches counted, so times = 2 waits for a second
            // occurrence. The loop polls every 50 ms and gives up with the whole output once the
            // deadline passes or the app has exited.
            while (Regex.Matches(Output, Regex.Escape(text)).Count < times)
            {
                if (DateTime.Now > deadline || process.HasExited) throw new TimeoutException($"no '{text}' in:\n{Output}");
                Thread.Sleep(50);
            }
        }

        /// <summary>Ends the input, as closing the window does, and returns all the output once the app has ended.</summary>
        public string Close()
        {
            process.StandardInput.Close();
            var deadline = DateTime.Now.AddSeconds(120);
            while (!process.HasExited && DateTime.Now < deadline) Thread.Sleep(50);
            if (!process.HasExited) throw new TimeoutException(Output);
            // Joining the readers after exit lets them take the last lines still in the pipes
            // before Output is returned.
            foreach (var reader in readers) reader.Join(10_000);
            return Output;
        }

        public int? FullTrustProcessId()
        {
            Match m = Regex.Match(Output, @"launched full-trust process \S+ \(pid (\d+)\)");
            return m.Success ? int.Parse(m.Groups[1].Value) : null;
        }

        public void Dispose()
        {
            // Kills the app and its full-trust process, each with its process tree.
            // ArgumentException for an id with no running process and InvalidOperationException
            // are ignored.
            foreach (int? id in new[] { (int?)process.Id, FullTrustProcessId() })
                try { if (id != null) Process.GetProcessById(id.Value).Kill(true); } catch (ArgumentException) { } catch (InvalidOperationException) { }
        }
    }
}

namespace Tests
{
    using Microsoft.Data.Sqlite;

    /// <summary>The book inventory as 004 creates it, made once and copied into each test's data folder.</summary>
    static class Inventory
    {
        /// <summary>
        /// Lazy runs the inventory app only once, on first use, and every later NewHome copies the
        /// file it made.
        /// </summary>
        static readonly Lazy<string> template = new Lazy<string>(() =>
        {
            string home = Built.TempDir();
            App.Run("BookInventory", "BookInventory", home, "close");
            return Path.Combine(home, "Publishers", "Inventory", "bookInventory.db");
        });

        public static string NewHome()
        {
            string home = Built.TempDir();
            Directory.CreateDirectory(Path.Combine(home, "Publishers", "Inventory"));
            File.Copy(template.Value, Database(home));
            return home;
        }

        static string Database(string home) => Path.Combine(home, "Publishers", "Inventory", "bookInventory.db");

        public static long Qty(string home, string barcode) => (long)Execute(home, "SELECT Qty FROM bkInventory WHERE BarCode = @barcode", barcode);

        public static void SetQty(string home, string barcode, int qty) => Execute(home, "UPDATE bkInventory SET Qty = @qty WHERE BarCode = @barcode", barcode, qty);

        static object Execute(string home, string sql, string barcode, int qty = 0)
        {
            // Pooling is off, so disposing the connection lets go of the file for the app started
            // next.
            using var db = new SqliteConnection("Filename=" + Database(home) + ";Pooling=False");
            db.Open();
            using var command = new SqliteCommand(sql, db);
            command.Parameters.AddWithValue("@barcode", barcode);
            command.Parameters.AddWithValue("@qty", qty);
            // For the SELECT this is the Qty column, which comes back as a long; for the UPDATE it
            // is null, which SetQty drops. A barcode with no row makes the cast in Qty fail.
            return command.ExecuteScalar();
        }
    }
}
