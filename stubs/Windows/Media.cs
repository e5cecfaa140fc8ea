// Stand-in for the Windows Runtime API: the camera (Windows.Media.Capture.MediaCapture), which
// initializes only for the video device of a camera barcode scanner that is present, the display
// request, and the CaptureElement that the shell shows as text naming the camera being previewed.
using System;
using System.Linq;
using Windows.Devices;
using Windows.Foundation;

namespace Windows.Media.Capture
{
    public enum StreamingCaptureMode { AudioAndVideo = 0, Audio = 1, Video = 2 }

    public sealed class MediaCaptureInitializationSettings
    {
        public string VideoDeviceId { get; set; }
        public StreamingCaptureMode StreamingCaptureMode { get; set; }
    }

    public sealed class MediaCaptureFailedEventArgs { }

    public delegate void MediaCaptureFailedEventHandler(MediaCapture sender, MediaCaptureFailedEventArgs errorEventArgs);

    public sealed class MediaCapture : IDisposable
    {
        internal string Camera;
        internal bool Previewing;
        public event MediaCaptureFailedEventHandler Failed;

        public IAsyncAction InitializeAsync(MediaCaptureInitializationSettings settings) => AsyncOperation<bool>.Run(() =>
        {
            lock (DeviceHub.Sync)
                if (!DeviceHub.All.Any(d => d.Attached && d.VideoDeviceId == settings.VideoDeviceId))
                    throw new InvalidOperationException("No camera " + settings.VideoDeviceId);
            Camera = settings.VideoDeviceId;
            return true;
        });

        public IAsyncAction StartPreviewAsync() => AsyncOperation<bool>.Run(() =>
        {
            if (Camera == null) throw new InvalidOperationException("The camera is not initialized.");
            return Previewing = true;
        });

        public void Dispose() { Previewing = false; Camera = null; }
    }
}

namespace Windows.System.Display
{
    public sealed class DisplayRequest
    {
        public void RequestActive() { }
    }
}

namespace Windows.UI.Xaml.Controls
{
    public class CaptureElement : FrameworkElement
    {
        public Windows.Media.Capture.MediaCapture Source { get; set; }
        internal override string ShellText => Source?.Previewing == true ? "[preview of camera " + Source.Camera + "]" : "";
    }
}
