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
            string dir = Path.Combine(Path.GetTempPath(), "pos-tests-" + Guid.NewGuid().ToString("N"));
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
            process.StandardOutput.ReadLine(); // "scale on PATH (...)"
            Load(load);
        }

        /// <summary>Types a line on the stand-in: a weight, or "motion".</summary>
        public void Load(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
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
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Built.Dll(project, assembly));
            start.Environment["XDG_DATA_HOME"] = dataHome;
            using var process = Process.Start(start);
            var stdout = process.StandardOutput.ReadToEndAsync();
            var stderr = process.StandardError.ReadToEndAsync();
            foreach (string line in input) process.StandardInput.WriteLine(line);
            process.StandardInput.Close();
            if (!process.WaitForExit(120_000)) { process.Kill(true); throw new TimeoutException(stdout.Result); }
            return stdout.Result + stderr.Result;
        }

        /// <summary>The last value the shell printed for a control: its line, or its indented lines.</summary>
        public static string Last(string output, string name)
        {
            string[] lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
            int at = Array.FindLastIndex(lines, l => l.StartsWith(name + ":"));
            if (at < 0) return null;
            string first = lines[at].Substring(name.Length + 1).Trim();
            if (first != "") return first;
            return string.Join("\n", lines.Skip(at + 1).TakeWhile(l => l.StartsWith("  ")).Select(l => l.Substring(2)));
        }

        public static List<string> Rows(string output, string name) =>
            (Last(output, name) ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries).ToList();
    }
}
