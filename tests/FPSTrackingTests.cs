/*
 * Feeds synthetic frame times into three FPS trackers and checks their readings against the
 * simulated rate. Run calls sampleFrame with a delta of 1/fps while its counter is below fps ×
 * seconds.
 */
using System;
using System.Collections.Generic;
using Selvovan.FPSTracking;
using Xunit;

namespace Tests
{
    public class FPSTrackingTests
    {
        private static void Run(Action<float> sampleFrame, int fps, float seconds)
        {
            // The bound is a float product, so fractional durations work; for example, 10 fps for
            // 1.2 s gives 12 frames.
            for (var i = 0; i < fps * seconds; i++) sampleFrame(1f / fps);
        }

        [Fact]
        public void FixedWindowsReadFramesPerSecondAndCarryTheOverflow()
        {
            var counter = new AccumulativeFPSCounter(1f);
            // Slightly over 5 s at 60 fps lets the fifth window close before reading.
            Run(counter.SampleFrame, 60, 5.1f);
            Assert.InRange(counter.CurrentFPS, 59, 61);
            // 12 frames of 0.1 s in a 1 s window: 10 inside, 2 carried; 8 more close the next window.
            counter.ResetValues();
            Run(counter.SampleFrame, 10, 1.2f);
            Assert.Equal(10, counter.CurrentFPS);
            Run(counter.SampleFrame, 10, 0.8f);
            Assert.Equal(10, counter.CurrentFPS);
        }

        [Fact]
        public void SmoothedCounterAveragesRatesAndGoesOnAfterReset()
        {
            var counter = new BufferSmoothedAccumulativeFPSCounter(0.5f, 4);
            Run(counter.SampleFrame, 60, 4.1f);
            Assert.InRange(counter.CurrentFPS, 59, 61);
            counter.ResetValues();
            // Reset clears the reading to 0, and sampling then picks up the new rate.
            Assert.Equal(0, counter.CurrentFPS);
            Run(counter.SampleFrame, 30, 3.1f);
            Assert.InRange(counter.CurrentFPS, 29, 31);
        }

        [Fact]
        public void MonitorTracksMinMaxLatestAndMedianWhileMonitoring()
        {
            // Frames sampled before IsMonitoring is set are not recorded, so MaxFPS stays 0.
            var monitor = new FPSMonitor(true);
            Run(monitor.SampleFrame, 60, 2);
            Assert.Equal(0, monitor.MaxFPS);
            monitor.IsMonitoring = true;
            Run(monitor.SampleFrame, 60, 3.05f);
            Assert.InRange(monitor.MinFPS, 59, 60);
            // After 3 s at 60 fps and 1 s at 20 fps, the minimum drops to about 20, while the
            // maximum and the median stay near 60 because most windows ran at 60. AverageFPS
            // follows the latest rate.
            Run(monitor.SampleFrame, 20, 1.05f);
            Assert.InRange(monitor.AverageFPS, 19, 20);
            Assert.InRange(monitor.MinFPS, 19, 20);
            Assert.InRange(monitor.MaxFPS, 59, 60);
            Assert.InRange(monitor.MedianFPS, 59, 60);
            // Sorted, the list is 30, 40, 50, 60, so the median of the even count is (40 + 50) / 2
            // = 45; an empty list gives 0.
            Assert.Equal(45, FPSMonitor.FindMedian(new List<short> { 50, 30, 40, 60 }));
            Assert.Equal(0, FPSMonitor.FindMedian(new List<short>()));
        }
    }
}
