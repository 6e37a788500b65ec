// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): an outline made of segments, optionally oriented by the normal of
// its plane.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FoundationCLI.Geometry3D
{
    /// <summary>
    /// The turning sense of a contour seen from the tip of its plane normal.
    /// </summary>
    public enum WindingDirection
    {
        Clockwise,
        CounterClockwise
    }

    public interface IContour : ICloneable
    {
        /// <summary>
        /// The same outline starting with the segment whose first point is nearest to
        /// <paramref name="firstPoint"/>, run in the given direction.
        /// </summary>
        IContour Sort(Point firstPoint, WindingDirection windingDirection);

        /// <summary>
        /// The same outline starting with the segment whose first point is nearest to
        /// <paramref name="firstPoint"/>.
        /// </summary>
        IContour Sort(Point firstPoint);

        /// <summary>
        /// Whether a plane normal was given, which makes the winding direction meaningful.
        /// </summary>
        bool IsOriented { get; }

        /// <summary>
        /// Whether each segment ends where the next one starts, the last one where the first one
        /// starts.
        /// </summary>
        bool IsClosed { get; }

        WindingDirection WindingDirection { get; }
        Vector PlaneNormal { get; }
        IReadOnlyList<ArcSegment> ArcSegments { get; }
        IReadOnlyList<LineSegment> LineSegments { get; }
        IReadOnlyList<ISegment> Segments { get; }
        IContour Transform(TransformationMatrix matrix);
    }

    public sealed class Contour : IContour
    {
        private readonly List<ISegment> _segments;

        public Contour(IEnumerable<ISegment> segments)
            : this(segments, null)
        {
        }

        public Contour(IEnumerable<ISegment> segments, Vector planeNormal)
        {
            _segments = segments.ToList();
            PlaneNormal = planeNormal?.Normalized;
        }

        public bool IsOriented => PlaneNormal != null;

        public bool IsClosed
        {
            get
            {
                for (int i = 0; i < _segments.Count; i++)
                {
                    if (!_segments[i].SecondPoint.IsApproximatelyEqualTo(_segments[(i + 1) % _segments.Count].FirstPoint))
                    {
                        return false;
                    }
                }
                return _segments.Count > 0;
            }
        }

        /// <summary>
        /// From the sign of the area the segment ends enclose (Newell's sum) along the plane
        /// normal; an outline without a normal is taken as counter-clockwise.
        /// </summary>
        public WindingDirection WindingDirection
        {
            get
            {
                if (PlaneNormal == null)
                {
                    return WindingDirection.CounterClockwise;
                }
                var area = new Vector();
                foreach (ISegment segment in _segments)
                {
                    area += (segment.FirstPoint - new Point()).CrossProductWith(segment.SecondPoint - new Point());
                }
                return area.DotProductWith(PlaneNormal) < 0 ? WindingDirection.Clockwise : WindingDirection.CounterClockwise;
            }
        }

        public Vector PlaneNormal { get; }
        public IReadOnlyList<ArcSegment> ArcSegments => _segments.OfType<ArcSegment>().ToList();
        public IReadOnlyList<LineSegment> LineSegments => _segments.OfType<LineSegment>().ToList();
        public IReadOnlyList<ISegment> Segments => _segments;

        public object Clone()
        {
            return new Contour(_segments.Select(segment => (ISegment)segment.Clone()), PlaneNormal);
        }

        public IContour Sort(Point firstPoint, WindingDirection windingDirection)
        {
            IEnumerable<ISegment> segments = _segments;
            if (windingDirection != WindingDirection)
            {
                segments = _segments.Select(segment => segment.Inverse()).Reverse();
            }
            return new Contour(segments, PlaneNormal).Sort(firstPoint);
        }

        public IContour Sort(Point firstPoint)
        {
            if (_segments.Count == 0)
            {
                return new Contour(_segments, PlaneNormal);
            }
            int first = _segments.IndexOf(_segments.OrderBy(segment => segment.FirstPoint.CalculateDistance(firstPoint)).First());
            return new Contour(_segments.Skip(first).Concat(_segments.Take(first)), PlaneNormal);
        }

        public IContour Transform(TransformationMatrix matrix)
        {
            return new Contour(_segments.Select(segment => segment.Transform(matrix)), PlaneNormal?.Transform(matrix));
        }
    }
}
