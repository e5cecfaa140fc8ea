// Stand-in for the Windows Runtime API (Windows.UI.Core): the UI thread's dispatcher, which queues
// work on the shell's UI loop, and the close request of the window with its deferral.
using System;
using System.Threading;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace Windows.UI.Core
{
    public enum CoreDispatcherPriority { Idle = -2, Low = -1, Normal = 0, High = 1 }
    public delegate void DispatchedHandler();

    public sealed class CoreDispatcher
    {
        internal static CoreDispatcher Main { get; } = new CoreDispatcher();

        /// <summary>
        /// In this stub the priority argument is ignored and every callback is posted to the shell
        /// loop in the order given, unlike the real CoreDispatcher, which runs higher-priority work
        /// first.
        /// </summary>
        public IAsyncAction RunAsync(CoreDispatcherPriority priority, DispatchedHandler agileCallback)
        {
            var operation = new AsyncOperation<bool>();
            Shell.Loop.Post(_ =>
            {
                try { agileCallback(); operation.Complete(true); }
                catch (Exception e) { operation.Fail(e); throw; }
            }, null);
            return operation;
        }
    }
}

namespace Windows.UI.Core.Preview
{
    public sealed class SystemNavigationManagerPreview
    {
        static SystemNavigationManagerPreview current;
        public event EventHandler<SystemNavigationCloseRequestedPreviewEventArgs> CloseRequested;

        public static SystemNavigationManagerPreview GetForCurrentView()
        {
            if (current == null)
            {
                current = new SystemNavigationManagerPreview();
                Shell.Closing = () =>
                {
                    var args = new SystemNavigationCloseRequestedPreviewEventArgs();
                    current.CloseRequested?.Invoke(current, args);
                    return args.Done;
                };
            }
            return current;
        }
    }

    public sealed class SystemNavigationCloseRequestedPreviewEventArgs : EventArgs
    {
        int deferrals;
        internal readonly ManualResetEvent Done = new ManualResetEvent(true);

        public Deferral GetDeferral()
        {
            if (Interlocked.Increment(ref deferrals) == 1) Done.Reset();
            return new Deferral(() => { if (Interlocked.Decrement(ref deferrals) == 0) Done.Set(); });
        }
    }
}

namespace Windows.Foundation
{
    public sealed class Deferral
    {
        readonly Action completed;
        public Deferral(Action completed) { this.completed = completed; }
        public void Complete() => completed();
    }
}
