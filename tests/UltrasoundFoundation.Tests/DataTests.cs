using System;
using UltrasoundFoundation.Data;
using Xunit;

#pragma warning disable 618

namespace UltrasoundFoundation.Tests
{
    public class DataTests
    {
        private class Source : IUltrasoundData
        {
            public ulong ConfigurationNumber => 0;
            public ulong CycleID => 0;
            public TimeStamps PublishedTimeStamps => null;
        }

        [Fact]
        public void ContextWithGatesButNoPointsCopiesNothing()
        {
            var source = new Source();
            var gate = new BunchedCScanPointCollectionByGate<float, float>(source);
            gate.Add(0, new BunchedCScanPointCollectionByEventType<float, float>(source));
            var context = new BunchedCScanPointCollectionByContext<float, float>(source);
            context.Add(0, gate);
            context.UpdateSharedMemory();

            var points = new CScanPoint<float, float>[1];
            context.CopyTo(points, 0);
            context.CopyTo(new BunchedCScanPointCollectionByContext<float, float>(source));
        }
    }
}
