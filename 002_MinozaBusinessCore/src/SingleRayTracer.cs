/*
 * Implements ISingleRayTracer with a delegate supplied at construction. GetSegments converts the
 * leg count to uint and returns the delegate's list of line segments for that count.
 */
using System;
using System.Collections.Generic;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore
{
    internal class SingleRayTracer : ISingleRayTracer
    {
        private readonly Func<uint, IReadOnlyList<LineSegment>> _lineSegmentGetter;

        internal SingleRayTracer(Func<uint, IReadOnlyList<LineSegment>> lineSegmentsGetter)
        {
            _lineSegmentGetter = lineSegmentsGetter;
        }

        public IEnumerable<LineSegment> GetSegments(int legCount)
        {
            // In the default unchecked context, a negative leg count wraps around; for example, -1
            // reaches the delegate as 4294967295.
            return _lineSegmentGetter((uint)legCount);
        }
    }
}
