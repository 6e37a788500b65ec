/*
 * A test double buffer derives from AcquisitionPingPong: Write fills the writer side through
 * Configure and Copy, and Next hands it to the reader side. The test checks the events and the
 * counters.
 */
using UltrasoundFoundation;
using Xunit;

namespace UltrasoundFoundation.Tests
{
    public class Unit : IPingPongUnit
    {
        public ulong CycleID { get; set; }
        public int ProductionTimeStamp { get; set; }
        public bool IsInitialized { get; set; }
    }

    public class PingPong : AcquisitionPingPong<Unit, ulong>
    {
        protected override bool HasConfigurationChanged(ulong cycle) => false;
        /// <summary>
        /// Configure marks the writer initialized, and Copy stamps the cycle, so the reader's
        /// CycleID shows which Write it came from.
        /// </summary>
        protected override void Configure(ulong cycle) => Writer.IsInitialized = true;
        protected override void Copy(ulong cycle) => Writer.CycleID = cycle;
    }

    public class PingPongTests
    {
        [Fact]
        public void WriteThenNextSwapsAndReportsOverflow()
        {
            var buffer = new PingPong();
            int available = 0, overflows = 0;
            buffer.NewDataAvailable += () => available++;
            buffer.Overflowed += () => overflows++;

            buffer.Write(7);
            // The written cycle is not visible until Next.
            Assert.Equal(0UL, buffer.CycleID);
            buffer.Next(out bool configurationChanged);
            // The first Next reports a change even though HasConfigurationChanged always returns
            // false.
            Assert.True(configurationChanged);
            Assert.Equal(7UL, buffer.CycleID);

            buffer.Write(8);
            // Writing 9 before any Next replaces 8, which raises one overflow.
            buffer.Write(9);
            buffer.Next();
            Assert.Equal(9UL, buffer.CycleID);
            Assert.Equal((3, 1), (available, overflows));
            // Three Writes give 3 written, and the two Next calls give 2 read.
            Assert.Equal((3, 2), (buffer.GetAndClearWrittenDataCount(), buffer.GetAndClearReadDataCount()));
        }
    }
}
