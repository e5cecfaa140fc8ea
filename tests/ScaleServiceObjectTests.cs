/*
 * Opens the scale service object directly on a scale's port and checks weight reads, health codes,
 * zeroing and closing. A stable load reads as its weight, and a load in motion reads as -1.
 * CheckHealth is expected to give "11" for a stable load, "12" in motion and "13" at zero.
 */
using Microsoft.PointOfService;
using Xunit;

namespace Tests
{
    public class ScaleServiceObjectTests
    {
        static AveryBerkel6710SO.AveryBerkel6710SO Open(ScaleStandIn scale)
        {
            var so = new AveryBerkel6710SO.AveryBerkel6710SO { DevicePath = scale.PortPath };
            so.Open();
            return so;
        }

        [Fact]
        public void ReadWeight_ReadsStableLoad_AndMinusOneInMotion()
        {
            using var scale = new ScaleStandIn("2.50");
            var so = Open(scale);
            Assert.Equal(2.50m, so.ReadWeight(1000));
            scale.Load("motion");
            Assert.Equal(-1m, so.ReadWeight(1000));
        }

        [Fact]
        public void Close_ClosesThePort()
        {
            using var scale = new ScaleStandIn("2.50");
            var so = Open(scale);
            so.Close();
            Assert.Throws<System.InvalidOperationException>(() => so.ReadWeight(1000));
        }

        [Fact]
        public void ReadWeight_AndCheckHealth_GiveUpOnAPortNoScaleAnswers()
        {
            // Nothing answers on /dev/ptmx, so both calls must give up. Running them on a task
            // with a 15-second limit makes a hang fail the test instead of blocking it. The calls
            // are expected to return -1 and "15".
            var so = new AveryBerkel6710SO.AveryBerkel6710SO { DevicePath = "/dev/ptmx" };
            so.Open();
            var read = System.Threading.Tasks.Task.Run(() => (so.ReadWeight(1000), so.CheckHealth(HealthCheckLevel.Internal)));
            Assert.True(read.Wait(15000));
            Assert.Equal((-1m, "15"), read.Result);
        }

        [Fact]
        public void CheckHealth_ReportsStableMotionAndZero()
        {
            using var scale = new ScaleStandIn("2.50");
            var so = Open(scale);
            Assert.Equal("11", so.CheckHealth(HealthCheckLevel.Internal));
            scale.Load("motion");
            // The property alone is expected to reflect the new motion load, with no CheckHealth
            // call in between.
            Assert.Equal("12", so.CheckHealthText);
            scale.Load("0");
            Assert.Equal("13", so.CheckHealth(HealthCheckLevel.Internal));
        }

        [Fact]
        public void ZeroScale_ThenWeightReadsZero()
        {
            using var scale = new ScaleStandIn("4.75");
            var so = Open(scale);
            so.ZeroScale();
            Assert.Equal(0m, so.ReadWeight(1000));
        }
    }
}
