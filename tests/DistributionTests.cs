/*
 * Checks the distributions that drive the ramps, each built over 600 ms between 0.05 and 1. Each
 * test adds a Tick handler that records the values, calls Setup, starts a run toward X1 or X2,
 * polls for up to ten seconds until 11 values arrive, then calls Close. The timed tests lock the
 * list because the handler adds to it while the test thread reads it.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace UBT.Tests
{
    /// <summary>
    /// The distributions that the ramps rest on
    /// </summary>
    public class DistributionTests
    {
        [Fact]
        public void NonLinearSetupScalesSamplesBetweenX1AndX2()
        {
            // The asserted first value is 0.05 + 0.95/121, and 121 is 11 squared: the first of 11
            // steps lies at (1/11)² of the span, and the eleventh reaches 1.
            Distribution dist = new ExponentialDistributionFunction().GetDistribution(0.05F, 1F, 600);
            var ticks = new List<float>();
            dist.Tick += v => { lock (ticks) ticks.Add(v); };
            dist.Setup(true);

            dist.RunToX2();
            DateTime limit = DateTime.Now.AddSeconds(10);
            while (ticks.Count < 11 && DateTime.Now < limit)
                System.Threading.Thread.Sleep(10);
            dist.Close();

            lock (ticks)
            {
                Assert.Equal(11, ticks.Count);
                Assert.Equal(1F, ticks[10], 4);
                // Steps grow towards X2, and the first step is taken from X1.
                Assert.Equal(0.05F + 0.95F / 121, ticks[0], 4);
                // Each difference must exceed the one before it, so the steps grow toward X2.
                for (int i = 1; i < ticks.Count - 1; i++)
                    Assert.True(ticks[i + 1] - ticks[i] > ticks[i] - ticks[i - 1]);
            }
        }

        [Fact]
        public void SlowTickHandlerGetsStepsOneAtATimeInOrder()
        {
            // The handler takes longer than the 50 ms interval, so the timer elapses again while
            // it runs.
            Distribution dist = new LinearDistributionFunction().GetDistribution(0.05F, 1F, 600);
            var ticks = new List<float>();
            int inside = 0;
            bool overlapped = false;
            dist.Tick += v =>
            {
                // Interlocked counts the handlers running at once; any count above 1 means a tick
                // entered while the previous one slept.
                if (System.Threading.Interlocked.Increment(ref inside) > 1)
                    overlapped = true;
                System.Threading.Thread.Sleep(80);
                lock (ticks) ticks.Add(v);
                System.Threading.Interlocked.Decrement(ref inside);
            };
            dist.Setup(false);

            dist.RunToX1();
            DateTime limit = DateTime.Now.AddSeconds(10);
            while (ticks.Count < 11 && DateTime.Now < limit)
                System.Threading.Thread.Sleep(10);
            // The extra wait gives any surplus tick time to arrive, so the count check catches a
            // ramp that goes past 11 steps.
            System.Threading.Thread.Sleep(300);
            dist.Close();

            lock (ticks)
            {
                Assert.False(overlapped);
                Assert.Equal(11, ticks.Count);
                // Linear steps down by 0.95/11 each: the first is 1 - 0.0864 ≈ 0.9136 and the
                // eleventh is 0.05.
                for (int i = 0; i < ticks.Count; i++)
                    Assert.Equal(1F - 0.95F * (i + 1) / 11, ticks[i], 4);
            }
        }

        [Fact]
        public void InstantRaisesTickOnlyOnChange()
        {
            Distribution dist = new InstantDistributionFunction().GetDistribution(0.05F, 1F, 600);
            var ticks = new List<float>();
            dist.Tick += ticks.Add;
            dist.Setup(false);

            dist.RunToX1();
            // The repeated RunToX1 adds no value, so only 0.05 and 1 are recorded.
            dist.RunToX1();
            dist.RunToX2();

            Assert.Equal(new[] { 0.05F, 1F }, ticks);
        }
    }
}
