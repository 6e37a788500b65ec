/*
 * Holds two volume points; GetPointPosition indexes a fresh array, so 0 gives Start, 1 gives End,
 * and any other index throws IndexOutOfRangeException.
 */
using BaseUtil.Net.Data;
using Minoza.Model.Data;
using VolumePosition = Minoza.BusinessCore.Data.VolumePosition;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// A position accessor for volume position.
    /// </summary>
    internal sealed class VolumePositionAccessor : IPositionAccessor<VolumePosition>
    {
        public VolumePosition Start { get; set; }
        public VolumePosition End { get; set; }
        public int PositionCount => 2;
        public VolumePosition GetPointPosition(int pointIndex)
        {
            return new[] { Start, End }[pointIndex];
        }
    }
}
