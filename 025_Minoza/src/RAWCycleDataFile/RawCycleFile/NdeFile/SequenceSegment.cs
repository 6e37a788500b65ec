/*
 * Builds a linked chain of array segments for a ReadOnlySequence, each tagged with a start
 * position and a width.
 */
using System;
using System.Buffers;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal class SequenceSegment<T> : ReadOnlySequenceSegment<T>
    {
        public T[] Buffer { get; private set; }
        public int Width { get; private set; }
        public int StartX { get; private set; }
        public SequenceSegment<T> NextSegment { get; private set; }

        public SequenceSegment(T[] memory, int startX, int width)
        {
            Buffer = memory;
            Memory = memory;
            StartX = startX;
            Width = width;
        }

        public SequenceSegment<T> Add(T[] mem, int startX, int width)
        {
            // Each segment starts where the previous one ends: a first segment of 100 elements at
            // 0 puts the next one at 100.
            var nextSegment = new SequenceSegment<T>(mem, startX, width)
            {
                RunningIndex = RunningIndex + Memory.Length
            };
            NextSegment = nextSegment;
            // Both links are set so the chain can be walked as SequenceSegment and as
            // ReadOnlySequenceSegment.
            Next = nextSegment;

            return nextSegment;
        }
    }
}
