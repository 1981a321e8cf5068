using System;
using System.Threading;
using CompactUtilities;
using Xunit;

namespace MobileApp.Tests
{
    public class TimeCounterTests
    {
        [Fact]
        public void ElapsedIsInitialSecondsPlusTheCountedIntervals()
        {
            TimeCounter counter = new TimeCounter(30);
            Assert.Equal(TimeSpan.FromSeconds(30), counter.Elapsed);

            counter.Start();
            Thread.Sleep(100);
            counter.Stop();
            TimeSpan first = counter.Elapsed;
            Assert.InRange(first.TotalSeconds, 30.09, 31);
            Thread.Sleep(50);
            Assert.Equal(first, counter.Elapsed);

            // Restart goes on from the time counted; a persisted running counter keeps counting.
            counter.Restart();
            TimeCounter restored = TimeCounter.ObjectTableToTimeCounter(counter.ToObjectTable());
            Thread.Sleep(100);
            Assert.True(restored.Counting);
            Assert.InRange((restored.Elapsed - first).TotalSeconds, 0.09, 1);

            // Start begins a new count from the initial seconds.
            counter.Start();
            Assert.InRange(counter.Elapsed.TotalSeconds, 30, 30.5);
        }
    }
}
