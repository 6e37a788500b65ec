/*
 * Holds two angle-corrected points; GetPointPosition builds a fresh array each call, so index 0
 * gives Start, 1 gives End, and any other index throws IndexOutOfRangeException.
 */
using BaseUtil.Net.Data;
using Minoza.Model.Data;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// A position accessor for angle corrected position.
    /// </summary>
    internal sealed class AngleCorrectedPositionAccessor : IPositionAccessor<AngleCorrectedPosition>
    {
        public AngleCorrectedPosition Start { get; set; }
        public AngleCorrectedPosition End { get; set; }
        public int PositionCount => 2;
        public AngleCorrectedPosition GetPointPosition(int pointIndex)
        {
            return new[] { Start, End }[pointIndex];
        }
    }
}
