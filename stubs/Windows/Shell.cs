// Stand-in for the UWP shell and window: a text shell. It runs the UI loop on the main thread with
// a SynchronizationContext, prints the page's named controls as "name: value" lines, reads user
// actions a line at a time from standard input, and after each one reprints the controls whose
// shown value changed once the UI loop is idle. Device actions go to the DeviceHub.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Windows.UI.Xaml.Controls;

namespace Windows.UI.Xaml
{
    internal sealed class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        Thread thread;
        /// <summary>Work queued or running, counted from Post to its end.</summary>
        int outstanding;
        /// <summary>Counts the work ever queued, so the shell can tell when there was some.</summary>
        internal int Posted;

        public override SynchronizationContext CreateCopy() => this;
        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref Posted);
            Interlocked.Increment(ref outstanding);
            queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == thread) { d(state); return; }
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
            done.Wait();
            if (error != null) throw error;
        }

        public void Run()
        {
            thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            foreach (var (d, state) in queue.GetConsumingEnumerable())
            {
                try { d(state); }
                catch (Exception e) { Console.Error.WriteLine("Unhandled exception on the UI thread: " + e); }
                Interlocked.Decrement(ref outstanding);
            }
        }

        /// <summary>Returns once nothing has been queued or running for a short while.</summary>
        public void WaitIdle()
        {
            for (int quiet = 0; quiet < 3; )
            {
                Thread.Sleep(30);
                quiet = Volatile.Read(ref outstanding) == 0 ? quiet + 1 : 0;
            }
        }
    }

    internal static class Shell
    {
        internal static readonly UiLoop Loop = new UiLoop();
        /// <summary>Work the app waits on from outside (device events, messages to the other process) not yet done.</summary>
        internal static int Pending;
        /// <summary>Raised on the UI thread when the window is asked to close; returns what must finish first.</summary>
        internal static Func<WaitHandle> Closing;
        static readonly object output = new object();
        static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
        static FrameworkElement page;
        static bool closed;

        public static void Run(Action launch)
        {
            Loop.Post(_ => launch(), null);
            Windows.ApplicationModel.AppService.AppServiceHost.ListenForManifestServices();
            new Thread(ReadInput) { IsBackground = true, Name = "shell input" }.Start();
            new Thread(Repaint) { IsBackground = true, Name = "shell repaint" }.Start();
            Loop.Run();
        }

        public static void WriteLine(string line)
        {
            lock (output) Console.WriteLine(line);
        }

        internal static void Show(FrameworkElement content)
        {
            page = content;
            shown.Clear();
            PrintControls(true);
        }

        static void PrintControls(bool all)
        {
            if (page == null || closed) return;
            foreach (var named in page.Names)
            {
                string text = (named.Value as FrameworkElement)?.ShellText;
                if (text == null || (!all && shown.TryGetValue(named.Key, out string old) && old == text)) continue;
                shown[named.Key] = text;
                WriteLine(named.Key + ":" + (text.StartsWith("\n") ? "" : " ") + text.Replace("\n", "\n  "));
            }
        }

        /// <summary>Like a window, reprints the controls that changed whenever the app goes idle after some work.</summary>
        static void Repaint()
        {
            int seen = 0;
            while (true)
            {
                Thread.Sleep(50);
                int posted = Loop.Posted;
                if (posted == seen) continue;
                Loop.WaitIdle();
                Loop.Send(_ => PrintControls(false), null);
                seen = posted + 1; // what was seen, and this Send; anything later is painted next time
            }
        }

        static T Find<T>(string name) where T : class =>
            page?.FindName(name) as T ?? throw new ArgumentException($"no {typeof(T).Name} named {name}");

        /// <summary>Waits until the app is idle and no outside work is pending.</summary>
        static void Settle()
        {
            Loop.WaitIdle();
            while (Pending > 0) { Thread.Sleep(30); Loop.WaitIdle(); }
        }

        static void ReadInput()
        {
            Settle();
            Loop.Send(_ => PrintControls(false), null);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "") continue;
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space);
                string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                if (command == "close") break;
                try { Execute(command, rest); }
                catch (Exception e) { WriteLine("error: " + e.Message); }
                Settle();
                Loop.Send(_ => PrintControls(command == "show"), null);
            }
            Close();
        }

        static void Execute(string command, string rest)
        {
            string[] words = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "click":
                    Loop.Send(_ =>
                    {
                        object element = page?.FindName(rest);
                        if (element is RadioButton radio) radio.Check(page.Names.Select(n => n.Value));
                        else Find<Button>(rest).OnClick();
                    }, null);
                    break;
                case "type":
                    Loop.Send(_ => Find<TextBox>(words[0]).Text = words.Length > 1 ? words[1] : "", null);
                    break;
                case "tap":
                    Loop.Send(_ => Find<ListBox>(words[0]).Tap(int.Parse(words[1])), null);
                    break;
                case "wait":
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, global::System.Globalization.CultureInfo.InvariantCulture)));
                    break;
                case "show":
                    break;
                default:
                    if (!Windows.Devices.DeviceHub.Execute(command, rest)) WriteLine("unknown input: " + command);
                    break;
            }
        }

        static void Close()
        {
            WaitHandle pending = null;
            Loop.Send(_ => pending = Closing?.Invoke(), null);
            pending?.WaitOne(TimeSpan.FromSeconds(30));
            Settle();
            Loop.Send(_ => { PrintControls(false); closed = true; }, null);
            Environment.Exit(0);
        }
    }
}
