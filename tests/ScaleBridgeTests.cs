/*
 * Starts the scale bridge app with its background scale service and drives it by button clicks.
 * Each step waits for status text because the service answers asynchronously. Each bridge gets its
 * own copy of the POS configuration, pointing at the port of a scale opened for that test. The
 * scale's load is changed mid-test to drive the weight and status answers. The last test talks to
 * the service directly over an app service connection.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Windows.ApplicationModel.AppService;
using Windows.Foundation.Collections;
using Xunit;

namespace Tests
{
    public class ScaleBridgeTests
    {
        /// <summary>A POS configuration naming the scale at this port, as 010's shipped one does.</summary>
        internal static string Configuration(string port)
        {
            // A fresh temp directory per call keeps configurations apart; only the "/tmp/scale"
            // port path in the shipped file is replaced.
            string file = Path.Combine(Built.TempDir(), "PosConfiguration.xml");
            File.WriteAllText(file, File.ReadAllText(Path.Combine(Built.Root, "POSScaleService/src/PosConfiguration.xml")).Replace("/tmp/scale", port));
            return file;
        }

        static AppSession Start(string port)
        {
            var app = new AppSession("POSScaleBridge", "POSScale_Bridge", Built.TempDir(), Configuration(port));
            // Waiting for a second status line lets the service connect and claim the scale before
            // any click. The first test expects the last status at that point to be "scaleReady".
            app.WaitFor("txtStatus: ", 2);
            return app;
        }

        static void Click(AppSession app, string button, string shows, int times = 1)
        {
            app.Send("click " + button);
            // The times argument lets a caller wait for a later repeat of a text that has already
            // been shown in the session.
            app.WaitFor(shows, times);
        }

        [Fact]
        public void Start_LaunchesServiceWhichConnectsAndClaimsScale()
        {
            using var scale = new ScaleStandIn("2.50");
            using var app = Start(scale.PortPath);
            Assert.Contains("Connection established - waiting for requests", app.Output);
            Assert.Equal("scaleReady", App.Last(app.Output, "txtStatus"));
        }

        [Fact]
        public void GetWeight_ShowsTheScalesWeight_AlsoAfterASecondStart()
        {
            using var scale = new ScaleStandIn("2.50");
            using (var first = Start(scale.PortPath))
            {
                Click(first, "btnGetWeight", "txtStatus: Weight Read OK");
                Assert.Equal("2.50", App.Last(first.Output, "txtbWeight"));
                // The first session is closed before the load changes, so the second start must
                // connect and claim again to read 1.25.
                first.Close();
            }
            scale.Load("1.25");
            using var app = Start(scale.PortPath);
            Click(app, "btnGetWeight", "txtStatus: Weight Read OK");
            Assert.Equal("1.25", App.Last(app.Output, "txtbWeight"));
        }

        [Fact]
        public void ZeroScale_ThenWeightReadsZero()
        {
            using var scale = new ScaleStandIn("2.50");
            using var app = Start(scale.PortPath);
            Click(app, "btnZeroScale", "txtStatus: Scale has been set to zero");
            Click(app, "btnGetWeight", "txtStatus: Weight Read OK");
            Assert.Equal("0.00", App.Last(app.Output, "txtbWeight"));
        }

        [Fact]
        public void GetStatus_ReportsStableMotionAndZero()
        {
            using var scale = new ScaleStandIn("2.50");
            using var app = Start(scale.PortPath);
            Click(app, "btnGetStatus", "txtStatus: Stable-not-zero");
            scale.Load("motion");
            Click(app, "btnGetStatus", "txtStatus: In-motion-not-ready");
            scale.Load("0");
            Click(app, "btnGetStatus", "txtStatus: Stable-and-at-zero");
        }

        [Fact]
        public void Close_EndsTheServiceAndTheApp()
        {
            using var scale = new ScaleStandIn("2.50");
            using var app = Start(scale.PortPath);
            // The service process is looked up before closing, because closing the app is expected
            // to make it exit within five seconds.
            var service = Process.GetProcessById(app.FullTrustProcessId().Value);
            string output = app.Close();
            Assert.Contains("Received message 'request' with value 'endProcess'", output);
            Assert.True(service.WaitForExit(5000));
        }

        [Fact]
        public void GetWeight_BeforeClaimOrWithoutScale_ShowsErrorAndAppKeepsRunning()
        {
            using var scale = new ScaleStandIn("2.50");
            // The session is built without Start so the click can come before the scale is
            // claimed; only the connection is awaited here.
            using var app = new AppSession("POSScaleBridge", "POSScale_Bridge", Built.TempDir(), Configuration(scale.PortPath));
            app.WaitFor("Connection established");
            Click(app, "btnGetWeight", "txtStatus: Error to communicate with scale");
            app.WaitFor("txtStatus: scaleReady");
            Click(app, "btnGetWeight", "txtbWeight: 2.50");

            // A port path that names nothing inside a fresh directory leaves the service with no
            // scale at all.
            using var noScale = Start(Path.Combine(Built.TempDir(), "no-scale"));
            Click(noScale, "btnGetWeight", "txtStatus: Error to communicate with scale");
            Assert.Contains("Error getting weight", noScale.Output);
        }

        [Fact]
        public async System.Threading.Tasks.Task Service_AnswersUnknownRequestWithNothing_AndEndsOnEndProcess()
        {
            // Deriving the family name from the temp directory keeps it unique per run.
            string home = Built.TempDir(), family = "ServiceTest_" + Path.GetFileName(home);
            AppServiceConnection connection = null;
            var connected = new ManualResetEventSlim();
            var previous = System.Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Listen runs with XDG_DATA_HOME set to home, and the old value is put back afterwards
            // so other tests keep theirs. The service is started with the same home and family
            // name, so it connects to this listener.
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            try { AppServiceHost.Listen(family, "ScaleService", c => { connection = c; connected.Set(); }); }
            finally { System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous); }

            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Built.Dll("POSScaleService", "POSScaleService"));
            start.Environment["XDG_DATA_HOME"] = home;
            start.Environment["APPX_PACKAGE_FAMILY_NAME"] = family;
            using var service = Process.Start(start);
            try
            {
                Assert.True(connected.Wait(30000));
                // A request the service does not know still gets a successful reply, but with an
                // empty message.
                var answer = await connection.SendMessageAsync(new ValueSet { { "request", "weighTwice" } });
                Assert.Equal(AppServiceResponseStatus.Success, answer.Status);
                Assert.Empty(answer.Message);
                answer = await connection.SendMessageAsync(new ValueSet { { "request", "endProcess" } });
                Assert.Equal("processEnded", answer.Message["response"]);
                Assert.True(service.WaitForExit(5000));
            }
            finally { if (!service.HasExited) service.Kill(); }
        }
    }
}
