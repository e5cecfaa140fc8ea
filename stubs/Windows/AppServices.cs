// Stand-in for the Windows Runtime API (Windows.ApplicationModel): the package identity, read from
// the app's Package.appxmanifest (or, in a full-trust process, handed on by the launcher), the
// full-trust process launcher, and app service connections between the app and that process.
// An app whose manifest declares app services listens for each on a local socket under
// <LocalApplicationData>/Packages/<family name>/AppServices/; each connection reaches the app
// through OnBackgroundActivated. Messages are ValueSets, one JSON line each way; a request whose
// handler returns without a response is answered with an empty ValueSet, and a message to a side
// that has gone away completes with a failed status and an empty message.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.AppService;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;

namespace Windows.ApplicationModel
{
    public sealed class PackageId
    {
        internal PackageId(string familyName) { FamilyName = familyName; }
        public string FamilyName { get; }
    }

    public sealed class Package
    {
        internal const string FamilyVariable = "APPX_PACKAGE_FAMILY_NAME";
        static Package current;
        Package(string familyName) { Id = new PackageId(familyName); }

        public PackageId Id { get; }

        public static Package Current => current ??= new Package(
            Environment.GetEnvironmentVariable(FamilyVariable) ?? AppManifest.Load()?.FamilyName
            ?? throw new InvalidOperationException("The process has no package identity."));
    }

    /// <summary>The parts of Package.appxmanifest (beside the app) that the stand-in reads.</summary>
    internal sealed class AppManifest
    {
        internal string FamilyName, FullTrustExecutable;
        internal string[] AppServices;

        internal static AppManifest Load()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Package.appxmanifest");
            if (!File.Exists(file)) return null;
            XElement root = XDocument.Load(file).Root;
            XElement identity = root.Descendants().First(e => e.Name.LocalName == "Identity");
            byte[] publisher = SHA256.HashData(Encoding.UTF8.GetBytes((string)identity.Attribute("Publisher") ?? ""));
            // The family name here ends with the first 13 hex digits of a SHA-256 of the UTF-8
            // publisher. Windows hashes the UTF-16 publisher and writes 13 base-32 characters from
            // the first 8 bytes, so names made here differ from real ones.
            return new AppManifest
            {
                FamilyName = (string)identity.Attribute("Name") + "_" + Convert.ToHexString(publisher).Substring(0, 13).ToLowerInvariant(),
                AppServices = root.Descendants().Where(e => e.Name.LocalName == "AppService").Select(e => (string)e.Attribute("Name")).ToArray(),
                FullTrustExecutable = root.Descendants().Where(e => e.Name.LocalName == "Extension" && (string)e.Attribute("Category") == "windows.fullTrustProcess")
                    .Select(e => (string)e.Attribute("Executable")).FirstOrDefault(),
            };
        }
    }

    public static class FullTrustProcessLauncher
    {
        /// <summary>Starts the manifest's full-trust executable (the .dll of that name beside the app) with the app's identity.</summary>
        public static IAsyncAction LaunchFullTrustProcessForCurrentAppAsync() => AsyncOperation<bool>.Run(() =>
        {
            AppManifest manifest = AppManifest.Load() ?? throw new InvalidOperationException("The app has no manifest.");
            // Windows starts the declared executable itself. The stub instead swaps the extension
            // for .dll, runs that file under dotnet, and hands over the identity in an environment
            // variable.
            string program = Path.ChangeExtension(Path.Combine(AppContext.BaseDirectory, manifest.FullTrustExecutable.Replace('\\', '/')), ".dll");
            if (!File.Exists(program)) throw new FileNotFoundException("The full-trust process is not in the app's folder.", program);
            var start = new ProcessStartInfo("dotnet") { UseShellExecute = false };
            start.ArgumentList.Add(program);
            start.Environment[Package.FamilyVariable] = manifest.FamilyName;
            Process process = Process.Start(start);
            Shell.WriteLine($"launched full-trust process {Path.GetFileNameWithoutExtension(program)} (pid {process.Id})");
            return true;
        });
    }
}

namespace Windows.ApplicationModel.AppService
{
    /// <summary>
    /// Both enums hold only some of the Windows values, and the stub never reports Unknown,
    /// AppNotInstalled or AppServiceUnavailable.
    /// </summary>
    public enum AppServiceConnectionStatus { Success = 0, AppNotInstalled = 1, AppUnavailable = 2, AppServiceUnavailable = 3, Unknown = 4 }
    public enum AppServiceResponseStatus { Success = 0, Failure = 1, Unknown = 3 }

    public sealed class AppServiceTriggerDetails
    {
        internal AppServiceTriggerDetails(AppServiceConnection connection) { AppServiceConnection = connection; }
        public AppServiceConnection AppServiceConnection { get; }
    }

    public sealed class AppServiceResponse
    {
        internal AppServiceResponse(AppServiceResponseStatus status, ValueSet message) { Status = status; Message = message; }
        public AppServiceResponseStatus Status { get; }
        public ValueSet Message { get; }
    }

    public sealed class AppServiceRequest
    {
        readonly AppServiceConnection connection;
        readonly int id;
        internal bool Responded;
        internal AppServiceRequest(AppServiceConnection connection, int id, ValueSet message) { this.connection = connection; this.id = id; Message = message; }

        public ValueSet Message { get; }

        /// <summary>Sends the answer at once; the message is copied before this returns.</summary>
        public IAsyncOperation<AppServiceResponseStatus> SendResponseAsync(ValueSet message)
        {
            Responded = true;
            return AsyncOperation<AppServiceResponseStatus>.FromResult(
                connection.Write(id, true, message) ? AppServiceResponseStatus.Success : AppServiceResponseStatus.Failure);
        }
    }

    public sealed class AppServiceRequestReceivedEventArgs
    {
        internal AppServiceRequestReceivedEventArgs(AppServiceRequest request) { Request = request; }
        public AppServiceRequest Request { get; }
    }

    public sealed class AppServiceConnection : IDisposable
    {
        readonly ConcurrentDictionary<int, AsyncOperation<AppServiceResponse>> pending = new ConcurrentDictionary<int, AsyncOperation<AppServiceResponse>>();
        readonly object writing = new object();
        Socket socket;
        StreamWriter writer;
        int nextId;
        bool closed;

        public string AppServiceName { get; set; }
        public string PackageFamilyName { get; set; }
        /// <summary>
        /// Unlike the Windows class, there is no ServiceClosed event, so a peer that has gone away
        /// shows only as Failure on pending and later messages.
        /// </summary>
        public event TypedEventHandler<AppServiceConnection, AppServiceRequestReceivedEventArgs> RequestReceived;

        public IAsyncOperation<AppServiceConnectionStatus> OpenAsync()
        {
            var operation = new AsyncOperation<AppServiceConnectionStatus>();
            Task.Run(() =>
            {
                var client = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
                // Any connect failure, including an unknown family or service name, gives
                // AppUnavailable here, where Windows reports the more specific AppNotInstalled or
                // AppServiceUnavailable.
                try { client.Connect(new UnixDomainSocketEndPoint(AppServiceHost.PathOf(PackageFamilyName, AppServiceName))); }
                catch (SocketException) { client.Dispose(); operation.Complete(AppServiceConnectionStatus.AppUnavailable); return; }
                Attach(client);
                operation.Complete(AppServiceConnectionStatus.Success);
            });
            return operation;
        }

        internal void Attach(Socket connected)
        {
            socket = connected;
            var stream = new NetworkStream(connected, true);
            writer = new StreamWriter(stream) { AutoFlush = true };
            new Thread(() => Read(new StreamReader(stream))) { IsBackground = true, Name = "app service " + AppServiceName }.Start();
        }

        public IAsyncOperation<AppServiceResponse> SendMessageAsync(ValueSet message)
        {
            var operation = new AsyncOperation<AppServiceResponse>();
            int id = Interlocked.Increment(ref nextId);
            Interlocked.Increment(ref Shell.Pending);
            pending[id] = operation;
            if (!Write(id, false, message)) Finish(id, AppServiceResponseStatus.Failure, new ValueSet());
            return operation;
        }

        void Finish(int id, AppServiceResponseStatus status, ValueSet message)
        {
            if (!pending.TryRemove(id, out var operation)) return;
            operation.Complete(new AppServiceResponse(status, message));
            Interlocked.Decrement(ref Shell.Pending);
        }

        internal bool Write(int id, bool response, ValueSet message)
        {
            lock (writing)
            {
                if (closed || writer == null) return false;
                try { writer.WriteLine(JsonSerializer.Serialize(new Frame { Id = id, Response = response, Message = message })); return true; }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException) { return false; }
            }
        }

        void Read(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var frame = JsonSerializer.Deserialize<Frame>(line);
                    var message = new ValueSet();
                    foreach (var value in frame.Message ?? new ValueSet())
                        message[value.Key] = value.Value is JsonElement e ? ValueOf(e) : value.Value;
                    if (frame.Response)
                    {
                        Finish(frame.Id, AppServiceResponseStatus.Success, message);
                        continue;
                    }
                    var request = new AppServiceRequest(this, frame.Id, message);
                    try { RequestReceived?.Invoke(this, new AppServiceRequestReceivedEventArgs(request)); }
                    catch (Exception e) { Console.Error.WriteLine("Unhandled exception in RequestReceived: " + e); }
                    if (!request.Responded) request.SendResponseAsync(new ValueSet());
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
            lock (writing) closed = true;
            foreach (int id in pending.Keys) Finish(id, AppServiceResponseStatus.Failure, new ValueSet());
        }

        /// <summary>
        /// Values come back as string, int, double, bool or null. A long beyond int range turns
        /// into a double, and arrays or objects turn into null, whereas a Windows ValueSet keeps
        /// each value's type.
        /// </summary>
        static object ValueOf(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt32(out int i) ? i : (object)e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null,
        };

        public void Dispose()
        {
            lock (writing) closed = true;
            socket?.Dispose();
        }

        sealed class Frame
        {
            public int Id { get; set; }
            public bool Response { get; set; }
            public ValueSet Message { get; set; }
        }
    }

    /// <summary>The app's side: listens for each app service its manifest declares.</summary>
    internal static class AppServiceHost
    {
        internal static string PathOf(string familyName, string serviceName) => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Packages", familyName, "AppServices", serviceName);

        internal static void ListenForManifestServices()
        {
            AppManifest manifest = AppManifest.Load();
            foreach (string service in manifest?.AppServices ?? new string[0])
                Listen(manifest.FamilyName, service, connection => Shell.Loop.Post(_ => Application.Current.OnBackgroundActivated(
                    new BackgroundActivatedEventArgs(new AppServiceTriggerDetails(connection))), null));
        }

        internal static void Listen(string familyName, string service, Action<AppServiceConnection> connected)
        {
            string path = PathOf(familyName, service);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);
            var listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
            listener.Bind(new UnixDomainSocketEndPoint(path));
            listener.Listen(4);
            new Thread(() =>
            {
                while (true)
                {
                    var connection = new AppServiceConnection { AppServiceName = service, PackageFamilyName = familyName };
                    connection.Attach(listener.Accept());
                    connected(connection);
                }
            }) { IsBackground = true, Name = "app service listener " + service }.Start();
        }
    }
}
