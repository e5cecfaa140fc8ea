// Stand-in for the point-of-service devices of a Windows machine: the devices present (one of each
// kind at start, with readable ids), their claims, and the shell's device input lines: pick N,
// dismiss, scan DATA [SYMBOLOGY], swipe T1|T2|T3|T4, attach KIND NAME, detach ID,
// status ID VALUE [EXTENDED], contend ID.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Windows.Devices.Enumeration;
using Windows.Devices.PointOfService;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace Windows.Devices
{
    /// <summary>A claim on a device, held by one claimed object at a time.</summary>
    public abstract class DeviceClaim
    {
        internal Device Device;
        internal bool IsEnabled, IsLost;
        internal bool retained;
        internal DeviceClaim() { }

        /// <summary>Asks the holder to give the device up; true when it retains it.</summary>
        internal bool RequestRelease()
        {
            retained = false;
            RaiseReleaseDeviceRequested();
            return retained;
        }

        internal abstract void RaiseReleaseDeviceRequested();

        internal void Lose()
        {
            IsLost = true;
            IsEnabled = false;
            lock (DeviceHub.Sync) if (Device.Holder == this) Device.Holder = null;
        }

        internal IAsyncOperation<bool> Enable() => AsyncOperation<bool>.FromResult(IsEnabled = !IsLost);
    }

    internal sealed class Device
    {
        internal string Id, Name, Kind, VideoDeviceId;
        internal bool Attached = true;
        internal DeviceClaim Holder;
        /// <summary>The device objects opened from this id, which raise its status updates.</summary>
        internal readonly List<object> Opened = new List<object>();

        internal DeviceInformation Information => new DeviceInformation(Id, Name);

        /// <summary>Gives the device to a new claim unless its holder retains it.</summary>
        internal T Claim<T>(T claim) where T : DeviceClaim
        {
            DeviceClaim holder;
            lock (DeviceHub.Sync)
            {
                if (!Attached) return null;
                holder = Holder;
            }
            if (holder != null && holder != claim)
            {
                if (holder.RequestRelease()) return null;
                holder.Lose();
            }
            lock (DeviceHub.Sync) Holder = claim;
            claim.Device = this;
            return claim;
        }
    }

    internal static class DeviceHub
    {
        internal static readonly object Sync = new object();
        internal static readonly List<Device> All = new List<Device>
        {
            new Device { Id = "scanner-1", Name = "Barcode Scanner", Kind = "BarcodeScanner" },
            new Device { Id = "camera-scanner-1", Name = "Camera Barcode Scanner", Kind = "BarcodeScanner", VideoDeviceId = "camera-1" },
            new Device { Id = "msr-1", Name = "Magnetic Stripe Reader", Kind = "MagneticStripeReader" },
            new Device { Id = "printer-1", Name = "Receipt Printer", Kind = "PosPrinter" },
            new Device { Id = "drawer-1", Name = "Cash Drawer", Kind = "CashDrawer" },
        };
        internal static readonly List<DeviceWatcher> Watchers = new List<DeviceWatcher>();
        static readonly BlockingCollection<Action> events = StartEvents();
        static readonly Dictionary<string, string> kinds = new Dictionary<string, string>
        {
            ["scanner"] = "BarcodeScanner", ["camera"] = "BarcodeScanner", ["msr"] = "MagneticStripeReader",
            ["printer"] = "PosPrinter", ["drawer"] = "CashDrawer",
        };
        static (List<DeviceInformation> Choices, AsyncOperation<DeviceInformation> Operation) picker;

        internal static string Selector(string kind) => "pos:" + kind;

        /// <summary>
        /// Device events found by enumeration are raised one at a time off the UI thread, each once
        /// the app has gone idle after the one before.
        /// </summary>
        static BlockingCollection<Action> StartEvents()
        {
            var queue = new BlockingCollection<Action>();
            new Thread(() =>
            {
                foreach (Action raise in queue.GetConsumingEnumerable())
                {
                    raise();
                    for (int seen = -1; seen != Shell.Loop.Posted; Thread.Sleep(200))
                    {
                        Shell.Loop.WaitIdle();
                        seen = Shell.Loop.Posted;
                    }
                    Interlocked.Decrement(ref Shell.Pending);
                }
            }) { IsBackground = true, Name = "device events" }.Start();
            return queue;
        }

        internal static void Raise(Action raise)
        {
            Interlocked.Increment(ref Shell.Pending);
            events.Add(raise);
        }

        internal static List<Device> Present(IEnumerable<string> selectors)
        {
            lock (Sync) return All.Where(d => d.Attached && selectors.Contains(Selector(d.Kind))).ToList();
        }

        internal static Device Find(string id, string kind)
        {
            lock (Sync) return All.FirstOrDefault(d => d.Id == id && d.Kind == kind && d.Attached);
        }

        /// <summary>Opens the picker: prints its numbered list, completes on pick N or dismiss.</summary>
        internal static IAsyncOperation<DeviceInformation> Pick(IEnumerable<string> selectors)
        {
            var choices = Present(selectors).Select(d => d.Information).ToList();
            var operation = new AsyncOperation<DeviceInformation>();
            Shell.WriteLine("picker:" + string.Concat(choices.Select((c, i) => $"\n  {i + 1}: {c.Name} ({c.Id})")));
            picker = (choices, operation);
            return operation;
        }

        internal static bool Execute(string command, string rest)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "pick":
                case "dismiss":
                    var (choices, operation) = picker;
                    if (operation == null) { Shell.WriteLine("no picker is open"); return true; }
                    picker = default;
                    operation.Complete(command == "pick" ? choices[int.Parse(words[0]) - 1] : null);
                    return true;
                case "scan":
                    Claimed<ClaimedBarcodeScanner>("BarcodeScanner").ForEach(c => c.Scan(words[0], words.Length > 1 ? uint.Parse(words[1]) : 0));
                    return true;
                case "swipe":
                    string[] tracks = (rest + "|||").Split('|');
                    Claimed<ClaimedMagneticStripeReader>("MagneticStripeReader").ForEach(c => c.Swipe(tracks[0], tracks[1], tracks[2], tracks[3]));
                    return true;
                case "attach":
                    Attach(kinds[words[0]], rest.Substring(words[0].Length).Trim(), words[0] == "camera");
                    return true;
                case "detach":
                    Detach(words[0]);
                    return true;
                case "status":
                    List<object> opened;
                    lock (Sync) opened = All.Where(d => d.Id == words[0]).SelectMany(d => d.Opened).ToList();
                    uint extended = words.Length > 2 ? uint.Parse(words[2]) : 0;
                    foreach (var scanner in opened.OfType<BarcodeScanner>()) scanner.RaiseStatus(words[1], extended);
                    foreach (var reader in opened.OfType<MagneticStripeReader>()) reader.RaiseStatus(words[1], extended);
                    return true;
                case "contend":
                    DeviceClaim holder;
                    lock (Sync) holder = All.FirstOrDefault(d => d.Id == words[0])?.Holder;
                    if (holder == null) Shell.WriteLine(words[0] + " is not claimed");
                    else if (holder.RequestRelease()) Shell.WriteLine(words[0] + " retained by its claim");
                    else { holder.Lose(); Shell.WriteLine(words[0] + " released to the other app"); }
                    return true;
                default:
                    return false;
            }
        }

        static List<T> Claimed<T>(string kind) where T : DeviceClaim
        {
            lock (Sync) return All.Where(d => d.Kind == kind && d.Attached).Select(d => d.Holder).OfType<T>().Where(c => c.IsEnabled).ToList();
        }

        static void Attach(string kind, string name, bool camera)
        {
            Device device;
            List<DeviceWatcher> watchers;
            lock (Sync)
            {
                string prefix = kind == "BarcodeScanner" ? (camera ? "camera-scanner" : "scanner") : kind == "MagneticStripeReader" ? "msr" : kind == "PosPrinter" ? "printer" : "drawer";
                int n = 1;
                while (All.Any(d => d.Id == prefix + "-" + n)) n++;
                device = new Device { Id = prefix + "-" + n, Name = name == "" ? prefix : name, Kind = kind, VideoDeviceId = camera ? "camera-" + n : null };
                All.Add(device);
                watchers = Watchers.ToList();
            }
            Shell.WriteLine("attached " + device.Id);
            foreach (var watcher in watchers) watcher.RaiseAdded(device);
        }

        static void Detach(string id)
        {
            Device device;
            List<DeviceWatcher> watchers;
            lock (Sync)
            {
                device = All.FirstOrDefault(d => d.Id == id && d.Attached);
                if (device == null) { Shell.WriteLine("no device " + id); return; }
                device.Attached = false;
                watchers = Watchers.ToList();
            }
            device.Holder?.Lose();
            Shell.WriteLine("detached " + id);
            foreach (var watcher in watchers) watcher.RaiseRemoved(device);
        }
    }
}

namespace Windows.Devices.Enumeration
{
    public class DeviceInformation
    {
        internal DeviceInformation(string id, string name) { Id = id; Name = name; }
        public string Id { get; }
        public string Name { get; }

        /// <summary>
        /// In this stub the filter is not evaluated as an Advanced Query Syntax string: a watcher
        /// reports only devices whose selector string equals the filter exactly, unlike Windows,
        /// which runs the filter as a query.
        /// </summary>
        public static DeviceWatcher CreateWatcher(string aqsFilter) => new DeviceWatcher(aqsFilter);
    }

    public class DeviceInformationUpdate
    {
        internal DeviceInformationUpdate(string id) { Id = id; }
        public string Id { get; }
    }

    public class DevicePickerFilter
    {
        public IList<string> SupportedDeviceSelectors { get; } = new List<string>();
    }

    /// <summary>
    /// In this stub the selection rectangle is ignored and the picker is a numbered list printed to
    /// the shell output, unlike Windows, which shows a picker flyout placed against that rectangle.
    /// </summary>
    public class DevicePicker
    {
        public DevicePickerFilter Filter { get; } = new DevicePickerFilter();

        /// <summary>Completes with the device the user picks, or null when the picker is dismissed.</summary>
        public IAsyncOperation<DeviceInformation> PickSingleDeviceAsync(Rect selection) => DeviceHub.Pick(Filter.SupportedDeviceSelectors);
    }

    /// <summary>Raises Added for each matching device present at Start and attached later, Removed when one is detached.</summary>
    public class DeviceWatcher
    {
        readonly string selector;
        internal DeviceWatcher(string selector) { this.selector = selector; }

        public event TypedEventHandler<DeviceWatcher, DeviceInformation> Added;
        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Removed;

        /// <summary>
        /// In this stub a second Start registers the watcher again and repeats its Added events,
        /// unlike Windows, which throws when a started watcher is started again; this stub also has
        /// no Stop and never raises EnumerationCompleted or Updated.
        /// </summary>
        public void Start()
        {
            List<Device> present;
            lock (DeviceHub.Sync)
            {
                present = DeviceHub.Present(new[] { selector });
                DeviceHub.Watchers.Add(this);
            }
            present.ForEach(device => DeviceHub.Raise(() => RaiseAdded(device)));
        }

        internal void RaiseAdded(Device device)
        {
            if (DeviceHub.Selector(device.Kind) == selector) Added?.Invoke(this, device.Information);
        }

        internal void RaiseRemoved(Device device)
        {
            if (DeviceHub.Selector(device.Kind) == selector) Removed?.Invoke(this, new DeviceInformationUpdate(device.Id));
        }
    }
}
