/*
 * Hands out one-dimensional write indices that cycle through 0..Capacity-1. It also counts every
 * call without wrapping, and reports head and tail scan positions fixed at construction. The same
 * EditablePosition object is changed and returned on each call, so a caller that keeps an earlier
 * result sees it change.
 */
using Minoza.DataComponent;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning
{
    internal class AnalysisPositionTracker : NextPositionTracker
    {
        private readonly EditablePosition _position;

        private long _totalCount;
        private long _headPosition;
        private long _tailPosition;

        public AnalysisPositionTracker(long capacity, long heads, long tails) : base(capacity)
        {
            // Starting at -1 makes the first NextPositionToWrite return index 0.
            _position = new EditablePosition(new long[] { -1 }, PositionUnitType.PositionIndex);
            _headPosition = heads;
            _tailPosition = tails;
        }

        public override Position NextPositionToWrite()
        {
            IncrementPosition();
            return _position;
        }

        public override void ResetPosition()
        {
            _totalCount = 0;
            _position.DangerousGetAccessToIndex()[0] = -1;
            _position.DangerousReleaseAccessToIndex();
        }

        private void IncrementPosition()
        {
            _totalCount++;
            var index = _position.DangerousGetAccessToIndex();
            index[0]++;
            // With Capacity 3, successive calls give 0, 1, 2, 0, while _totalCount reaches 4.
            if (index[0] >= Capacity)
            {
                index[0] = 0;
            }
            _position.DangerousReleaseAccessToIndex();
        }

        protected override long TotalCount()
        {
            return _totalCount;
        }

        public override long HeadScanPosition()
        {
            return _headPosition;
        }

        public override long TailScanPosition()
        {
            return _tailPosition;
        }
    }
}
