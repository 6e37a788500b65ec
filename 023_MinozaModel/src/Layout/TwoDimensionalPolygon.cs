using System.Collections.Generic;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// A closed figure drawn over a view, in ratios of the view: its vertices in order, each
    /// reached from the previous one by a straight line or by an arc.
    /// </summary>
    public sealed class TwoDimensionalPolygon
    {
        private readonly List<TwoDimensionalPolygonVertex> _vertices = new List<TwoDimensionalPolygonVertex>();

        public IReadOnlyList<TwoDimensionalPolygonVertex> Vertices => _vertices;

        public void AddPoint(double x, double y)
        {
            AddLinePoint(new TwoDimensionalPoint(x, y));
        }

        /// <summary>
        /// The next vertex, reached by a straight line.
        /// </summary>
        public void AddLinePoint(TwoDimensionalPoint point)
        {
            _vertices.Add(new TwoDimensionalPolygonVertex(point, false, false, default));
        }

        /// <summary>
        /// The next vertex, reached by an arc around center.
        /// </summary>
        public void AddArcPoint(TwoDimensionalPoint point, bool isClockwise, TwoDimensionalPoint center)
        {
            _vertices.Add(new TwoDimensionalPolygonVertex(point, true, isClockwise, center));
        }
    }

    /// <summary>
    /// A vertex of a polygon and how it is reached from the previous one.
    /// </summary>
    public sealed class TwoDimensionalPolygonVertex
    {
        public TwoDimensionalPolygonVertex(TwoDimensionalPoint point, bool isArc, bool isClockwise, TwoDimensionalPoint center)
        {
            Point = point;
            IsArc = isArc;
            IsClockwise = isClockwise;
            Center = center;
        }

        public TwoDimensionalPoint Point { get; }

        /// <summary>
        /// Whether the vertex is reached by an arc (around Center) rather than a straight line.
        /// </summary>
        public bool IsArc { get; }

        public bool IsClockwise { get; }

        /// <summary>
        /// The center of the arc; (0, 0) for a straight line.
        /// </summary>
        public TwoDimensionalPoint Center { get; }
    }
}
