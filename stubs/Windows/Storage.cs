// Stand-in for the Windows Runtime API (Windows.Storage): the app's local settings, kept in a file
// under <LocalApplicationData>/Packages/<app>/, the publisher cache folders shared by all apps
// under <LocalApplicationData>/Publishers/<name>, and files created in them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Windows.Foundation;

namespace Windows.Storage
{
    public enum CreationCollisionOption { ReplaceExisting = 1 }

    public sealed class ApplicationData
    {
        static ApplicationData current;
        public static ApplicationData Current => current ??= new ApplicationData();

        static string Root => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        /// <summary>The package's name: the app's assembly name.</summary>
        internal static string PackageName => Assembly.GetEntryAssembly()?.GetName().Name ?? "app";

        ApplicationDataContainer localSettings;
        public ApplicationDataContainer LocalSettings =>
            localSettings ??= new ApplicationDataContainer(Path.Combine(Root, "Packages", PackageName, "settings"));

        public StorageFolder GetPublisherCacheFolder(string folderName)
        {
            string path = Path.Combine(Root, "Publishers", folderName);
            Directory.CreateDirectory(path);
            return new StorageFolder(path);
        }
    }

    public sealed class ApplicationDataContainer
    {
        internal ApplicationDataContainer(string file) { Values = new ApplicationDataContainerSettings(file); }
        public ApplicationDataContainerSettings Values { get; }
    }

    /// <summary>Settings as text, a "key=value" line each, written through on every change.</summary>
    public sealed class ApplicationDataContainerSettings
    {
        readonly string file;
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal ApplicationDataContainerSettings(string file)
        {
            this.file = file;
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file).Where(l => l.Contains('=')))
                    values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
        }

        /// <summary>A missing key reads null; setting null removes the key.</summary>
        public object this[string key]
        {
            get { lock (values) return values.TryGetValue(key, out string value) ? value : null; }
            set
            {
                lock (values)
                {
                    if (value == null) values.Remove(key); else values[key] = value.ToString();
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
                }
            }
        }
    }

    public class StorageFolder
    {
        internal StorageFolder(string path) { Path = path; }
        public string Path { get; }
        /// <summary>Creates the file, emptying one that exists (ReplaceExisting).</summary>
        public IAsyncOperation<StorageFile> CreateFileAsync(string desiredName, CreationCollisionOption options) =>
            AsyncOperation<StorageFile>.Run(() =>
            {
                string path = global::System.IO.Path.Combine(Path, desiredName);
                File.Create(path).Dispose();
                return new StorageFile(path);
            });
    }

    public class StorageFile
    {
        internal StorageFile(string path) { Path = path; }
        public string Path { get; }
    }
}
