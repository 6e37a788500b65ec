using UltrasoundFoundation.Data;

namespace Minoza.BusinessCore.Volumetry
{
    /// <summary>
    /// The time of every A-scan sample, evenly spread over the time axis with the first sample on
    /// its start and the last on its end.
    /// </summary>
    internal sealed class TimePosition
    {
        private readonly float[] _timePositions;

        /// <summary>
        /// Example: 3 points on an axis from 10 to 20 give 10, 15 and 20.
        /// </summary>
        public TimePosition(int pointCount, Axis timeAxis)
        {
            _timePositions = new float[pointCount];
            float step = pointCount > 1 ? timeAxis.Range / (pointCount - 1) : 0;
            for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
            {
                _timePositions[pointIndex] = timeAxis.Start + pointIndex * step;
            }
        }

        public float GetTimePositionsAt(int pointIndex)
        {
            return _timePositions[pointIndex];
        }
    }
}
