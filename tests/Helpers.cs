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
