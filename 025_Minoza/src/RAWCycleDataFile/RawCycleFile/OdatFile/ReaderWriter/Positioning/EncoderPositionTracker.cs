/*
 * Keeps a ring counter for write indices: each NextPositionToWrite changes one shared position,
 * moving it from -1 through 0..Capacity-1 and back to 0, while TotalCount keeps the unwrapped
 * number of calls since the last reset.
 */
using Minoza.DataComponent;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning
{
    internal class EncoderPositionTracker : NextPositionTracker
    {
        private readonly EditablePosition _position;
        private long _totalCount;

        public EncoderPositionTracker(long capacity) : base(capacity)
        {
            _position = new EditablePosition(new long[] { -1 }, PositionUnitType.PositionIndex);
        }

        public override Position NextPositionToWrite()
        {
            IncrementPosition();
            return _position;
        }

        public override void ResetPosition()
        {
            _totalCount = 0;
            // The index goes back to -1 so the next call returns 0 again; every write access is
            // paired with a release.
            _position.DangerousGetAccessToIndex()[0] = -1;
            _position.DangerousReleaseAccessToIndex();
        }

        private void IncrementPosition()
        {
            _totalCount++;
            var index = _position.DangerousGetAccessToIndex();
            index[0]++;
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
    }
}
