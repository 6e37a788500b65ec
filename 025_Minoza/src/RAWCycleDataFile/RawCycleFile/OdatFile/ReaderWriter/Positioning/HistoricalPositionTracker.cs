/*
 * Counts write positions upward from 0 without ever wrapping, so TotalCount is derived from the
 * index itself (index + 1) instead of being stored. The capacity passed to the base class does not
 * limit the index here.
 */
using Minoza.DataComponent;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning
{
    internal class HistoricalPositionTracker : NextPositionTracker
    {
        private readonly EditablePosition _position;
        public HistoricalPositionTracker(long capacity) : base(capacity)
        {
            // Starting at -1 makes TotalCount 0 before the first write and makes the first
            // returned index 0.
            _position = new EditablePosition(new long[] { -1 }, PositionUnitType.PositionIndex);
        }

        public override Position NextPositionToWrite()
        {
            IncrementPosition();
            return _position;
        }

        public override void ResetPosition()
        {
            _position.DangerousGetAccessToIndex()[0] = -1;
            _position.DangerousReleaseAccessToIndex();
        }

        protected override long TotalCount()
        {
            return (_position.Index[0] + 1);
        }

        private void IncrementPosition()
        {
            _position.DangerousGetAccessToIndex()[0]++;
            _position.DangerousReleaseAccessToIndex();
        }
    }
}
