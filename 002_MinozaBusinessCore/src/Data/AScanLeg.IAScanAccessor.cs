using BaseUtil.Net.MemoryZone;
using FoundationCLI.Geometry3D;


namespace Minoza.BusinessCore.Data
{
    internal partial class AScanLeg
    {
        /// <summary>
        /// Exposes low level primitive required by the leg to work.
        /// </summary>
        internal interface IAScanAccessor
        {
            /// <summary>
            /// This holds the raw values a leg reads; point indexes are absolute here, and the leg
            /// offsets them by LegPointIndexes.First.
            /// </summary>
            double SkewAngle { get; }
            double RefractedAngle { get; }
            bool IsGoingDown { get; }
            LineSegment Leg { get; }
            IndexRange LegPointIndexes { get; }
            Positions GetPositionAt(int index);
        }
    }
}
