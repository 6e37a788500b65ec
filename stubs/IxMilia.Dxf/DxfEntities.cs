// Stand-in for the DXF reading library (IxMilia.Dxf, not served by the package registry here): the
// drawing entities read from the ENTITIES section, each filled from its group codes (10/20/30 first
// point, 11/21/31 second point or axis, 40 radius or ratio, 41/42 parameters, 50/51 angles, 60
// visibility, 70 flags, 210/220/230 normal).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// Only these seven kinds exist in this stub, while IxMilia.Dxf's DxfEntityType also names many
    /// more, such as Text, Insert and Face.
    /// </summary>
    public enum DxfEntityType
    {
        Line,
        Circle,
        Arc,
        Ellipse,
        Polyline,
        LwPolyline,
        Spline
    }

    public abstract class DxfEntity
    {
        public abstract DxfEntityType EntityType { get; }

        /// <summary>
        /// Group code 60: 1 hides the entity.
        /// </summary>
        public bool IsVisible { get; internal set; } = true;

        /// <summary>
        /// Group code 60 is the only common code read here. Codes such as 8 (layer) and 62 (color),
        /// which IxMilia.Dxf keeps in an entity's Layer and Color, are dropped, and so is any code
        /// that an entity's ApplyCode does not match.
        /// </summary>
        internal void Apply(int code, string value)
        {
            if (code == 60)
                IsVisible = GroupCodes.Int(value) == 0;
            else
                ApplyCode(code, value);
        }

        internal abstract void ApplyCode(int code, string value);

        /// <summary>
        /// Points whose bounding box is the entity's.
        /// </summary>
        internal abstract IEnumerable<DxfPoint> GetExtentPoints();
    }

    internal static class GroupCodes
    {
        public static double Double(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static int Int(string value)
        {
            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the coordinate that a code gives when the code belongs to the point whose X code is
        /// firstCode (Y is firstCode + 10, Z firstCode + 20).
        /// </summary>
        public static bool TrySet(ref DxfPoint point, int firstCode, int code, string value)
        {
            if (code == firstCode)
                point = new DxfPoint(Double(value), point.Y, point.Z);
            else if (code == firstCode + 10)
                point = new DxfPoint(point.X, Double(value), point.Z);
            else if (code == firstCode + 20)
                point = new DxfPoint(point.X, point.Y, Double(value));
            else
                return false;
            return true;
        }

        public static bool TrySet(ref DxfVector vector, int firstCode, int code, string value)
        {
            var point = new DxfPoint(vector.X, vector.Y, vector.Z);
            if (!TrySet(ref point, firstCode, code, value))
                return false;
            vector = new DxfVector(point.X, point.Y, point.Z);
            return true;
        }

        public static bool IsInSweep(double value, double start, double end)
        {
            return value > start && value < end;
        }
    }

    public class DxfLine : DxfEntity
    {
        private DxfPoint _p1;
        private DxfPoint _p2;

        public override DxfEntityType EntityType => DxfEntityType.Line;
        public DxfPoint P1 => _p1;
        public DxfPoint P2 => _p2;

        internal override void ApplyCode(int code, string value)
        {
            if (!GroupCodes.TrySet(ref _p1, 10, code, value))
                GroupCodes.TrySet(ref _p2, 11, code, value);
        }

        internal override IEnumerable<DxfPoint> GetExtentPoints()
        {
            return new[] { _p1, _p2 };
        }
    }

    public class DxfCircle : DxfEntity
    {
        private DxfPoint _center;

        public override DxfEntityType EntityType => DxfEntityType.Circle;
        public DxfPoint Center => _center;
        public double Radius { get; private set; }

        /// <summary>
        /// This stub ignores thickness (39) and the normal (210/220/230), so the extent treats
        /// every circle as lying in the XY plane. IxMilia.Dxf's DxfCircle reads them into Thickness
        /// and Normal.
        /// </summary>
        internal override void ApplyCode(int code, string value)
        {
            if (!GroupCodes.TrySet(ref _center, 10, code, value) && code == 40)
                Radius = GroupCodes.Double(value);
        }

        internal override IEnumerable<DxfPoint> GetExtentPoints()
        {
            return new[]
            {
                new DxfPoint(_center.X - Radius, _center.Y - Radius, _center.Z),
                new DxfPoint(_center.X + Radius, _center.Y + Radius, _center.Z)
            };
        }
    }

    /// <summary>
    /// Part of a circle, counterclockwise from StartAngle to EndAngle (degrees).
    /// </summary>
    public class DxfArc : DxfEntity
    {
        private DxfPoint _center;

        public override DxfEntityType EntityType => DxfEntityType.Arc;
        public DxfPoint Center => _center;
        public double Radius { get; private set; }
        public double StartAngle { get; private set; }
        public double EndAngle { get; private set; } = 360;

        /// <summary>
        /// As with the circle, thickness and normal are not read here, unlike IxMilia.Dxf's DxfArc,
        /// so the extent points assume an arc in the XY plane.
        /// </summary>
        internal override void ApplyCode(int code, string value)
        {
            if (GroupCodes.TrySet(ref _center, 10, code, value))
                return;
            switch (code)
            {
                case 40:
                    Radius = GroupCodes.Double(value);
                    break;
                case 50:
                    StartAngle = GroupCodes.Double(value);
                    break;
                case 51:
                    EndAngle = GroupCodes.Double(value);
                    break;
            }
        }

        private DxfPoint PointAt(double degrees)
        {
            var radians = degrees * Math.PI / 180;
            return new DxfPoint(_center.X + Radius * Math.Cos(radians), _center.Y + Radius * Math.Sin(radians), _center.Z);
        }

        internal override IEnumerable<DxfPoint> GetExtentPoints()
        {
            var end = EndAngle;
            while (end <= StartAngle)
                end += 360;

            yield return PointAt(StartAngle);
            yield return PointAt(end);
            // The axis directions crossed by the sweep are the arc's extreme points.
            for (var quadrant = Math.Ceiling(StartAngle / 90) * 90; quadrant < end; quadrant += 90)
            {
                if (GroupCodes.IsInSweep(quadrant, StartAngle, end))
                    yield return PointAt(quadrant);
            }
        }
    }

    /// <summary>
    /// Part of an ellipse from StartParameter to EndParameter (radians, counterclockwise about the
    /// normal); MajorAxis runs from the center to the end of the major axis.
    /// </summary>
    public class DxfEllipse : DxfEntity
    {
        private DxfPoint _center;
        private DxfVector _majorAxis = new DxfVector(1, 0, 0);
        private DxfVector _normal = new DxfVector(0, 0, 1);

        public override DxfEntityType EntityType => DxfEntityType.Ellipse;
        public DxfPoint Center => _center;
        public DxfVector MajorAxis => _majorAxis;
        public double MinorAxisRatio { get; private set; } = 1;
        public double StartParameter { get; private set; }
        public double EndParameter { get; private set; } = 2 * Math.PI;

        internal override void ApplyCode(int code, string value)
        {
            if (GroupCodes.TrySet(ref _center, 10, code, value) || GroupCodes.TrySet(ref _majorAxis, 11, code, value)
                || GroupCodes.TrySet(ref _normal, 210, code, value))
                return;
            switch (code)
            {
                case 40:
                    MinorAxisRatio = GroupCodes.Double(value);
                    break;
                case 41:
                    StartParameter = GroupCodes.Double(value);
                    break;
                case 42:
                    EndParameter = GroupCodes.Double(value);
                    break;
            }
        }

        /// <summary>
        /// The minor axis: the normal crossed with the major axis, scaled to the ratio.
        /// </summary>
        private DxfVector MinorAxis
        {
            get
            {
                var n = _normal;
                var m = _majorAxis;
                var length = n.Length;
                var x = (n.Y * m.Z - n.Z * m.Y) / length;
                var y = (n.Z * m.X - n.X * m.Z) / length;
                var z = (n.X * m.Y - n.Y * m.X) / length;
                return new DxfVector(x * MinorAxisRatio, y * MinorAxisRatio, z * MinorAxisRatio);
            }
        }

        /// <summary>
        /// The point of the ellipse at a parameter (radians).
        /// </summary>
        public DxfPoint GetPointFromAngle(double angle)
        {
            var minor = MinorAxis;
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);
            return new DxfPoint(
                _center.X + _majorAxis.X * cos + minor.X * sin,
                _center.Y + _majorAxis.Y * cos + minor.Y * sin,
                _center.Z + _majorAxis.Z * cos + minor.Z * sin);
        }

        internal override IEnumerable<DxfPoint> GetExtentPoints()
        {
            var end = EndParameter;
            while (end <= StartParameter)
                end += 2 * Math.PI;

            yield return GetPointFromAngle(StartParameter);
            yield return GetPointFromAngle(end);
            // Along each axis, a*cos(t) + b*sin(t) is extreme at t = atan2(b, a) + k*pi.
            var minor = MinorAxis;
            var axes = new[] { Math.Atan2(minor.X, _majorAxis.X), Math.Atan2(minor.Y, _majorAxis.Y), Math.Atan2(minor.Z, _majorAxis.Z) };
            foreach (var axis in axes)
            {
                var first = axis + Math.Ceiling((StartParameter - axis) / Math.PI) * Math.PI;
                for (var t = first; t < end; t += Math.PI)
                {
                    if (GroupCodes.IsInSweep(t, StartParameter, end))
                        yield return GetPointFromAngle(t);
                }
            }
        }
    }

    /// <summary>
    /// A vertex of a POLYLINE, read from the VERTEX entities that follow it up to SEQEND.
    /// </summary>
    public class DxfVertex
    {
        private DxfPoint _location;

        public DxfPoint Location => _location;

        /// <summary>
        /// Only the location is read here. The bulge (42) and widths (40/41), which IxMilia.Dxf's
        /// DxfVertex keeps, are ignored, so curved segments count as straight ones in the extent.
        /// </summary>
        internal void Apply(int code, string value)
        {
            GroupCodes.TrySet(ref _location, 10, code, value);
        }
    }

    public class DxfPolyline : DxfEntity
    {
        public override DxfEntityType EntityType => DxfEntityType.Polyline;
        public IList<DxfVertex> Vertices { get; } = new List<DxfVertex>();

        /// <summary>
        /// Bit 1 of the flags (group code 70).
        /// </summary>
        public bool IsClosed { get; private set; }

        internal override void ApplyCode(int code, string value)
        {
            if (code == 70)
                IsClosed = (GroupCodes.Int(value) & 1) != 0;
        }

        internal override IEnumerable<DxfPoint> GetExtentPoints()
        {
            foreach (var vertex in Vertices)
                yield return vertex.Location;
        }
    }

    public class DxfLwPolylineVertex
    {
        public double X { get; internal set; }
        public double Y { get; internal set; }
    }

    /// <summary>
    /// A 2D polyline; each group code 10 starts a vertex, the 20 that follows gives its Y.
    /// </summary>
    public class DxfLwPolyline : DxfEntity
    {
        private readonly List<DxfLwPolylineVertex> _vertices = new List<DxfLwPolylineVertex>();
        private double _elevation;

        public override DxfEntityType EntityType => DxfEntityType.LwPolyline;
        public IList<DxfLwPolylineVertex> Vertices => _vertices;

        /// <summary>
        /// Bit 1 of the flags (group code 70).
        /// </summary>
        public bool IsClosed { get; private set; }

        /// <summary>
        /// Bulge (42) and widths (40/41) are ignored here, whereas IxMilia.Dxf's
        /// DxfLwPolylineVertex holds Bulge, StartingWidth and EndingWidth. As a result, a bulged
        /// segment's arc never widens the extent.
        /// </summary>
        internal override void ApplyCode(int code, string value)
        {
            switch (code)
            {
                case 10:
                    _vertices.Add(new DxfLwPolylineVertex { X = GroupCodes.Double(value) });
                    break;
                case 20:
                    if (_vertices.Count > 0)
                        _vertices[_vertices.Count - 1].Y = GroupCodes.Double(value);
                    break;
                case 38:
                    _elevation = GroupCodes.Double(value);
                    break;
                case 70:
                    IsClosed = (GroupCodes.Int(value) & 1) != 0;
                    break;
            }
        }

        internal override IEnumerable<DxfPoint> GetExtentPoints()
        {
            foreach (var vertex in _vertices)
                yield return new DxfPoint(vertex.X, vertex.Y, _elevation);
        }
    }

    public class DxfControlPoint
    {
        private DxfPoint _point;

        public DxfPoint Point => _point;

        internal void Apply(int code, string value)
        {
            GroupCodes.TrySet(ref _point, 10, code, value);
        }
    }

    /// <summary>
    /// A spline's control points; each group code 10 starts a control point.
    /// </summary>
    public class DxfSpline : DxfEntity
    {
        private readonly List<DxfControlPoint> _controlPoints = new List<DxfControlPoint>();

        public override DxfEntityType EntityType => DxfEntityType.Spline;
        public IList<DxfControlPoint> ControlPoints => _controlPoints;

        /// <summary>
        /// Bit 1 of the flags (group code 70).
        /// </summary>
        public bool IsClosed { get; private set; }

        /// <summary>
        /// This stub skips knots (40), weights (41) and fit points (11/21/31), though IxMilia.Dxf
        /// keeps them in KnotValues, DxfControlPoint.Weight and FitPoints.
        /// </summary>
        internal override void ApplyCode(int code, string value)
        {
            switch (code)
            {
                case 10:
                    _controlPoints.Add(new DxfControlPoint());
                    _controlPoints[_controlPoints.Count - 1].Apply(code, value);
                    break;
                case 20:
                case 30:
                    if (_controlPoints.Count > 0)
                        _controlPoints[_controlPoints.Count - 1].Apply(code, value);
                    break;
                case 70:
                    IsClosed = (GroupCodes.Int(value) & 1) != 0;
                    break;
            }
        }

        internal override IEnumerable<DxfPoint> GetExtentPoints()
        {
            foreach (var controlPoint in _controlPoints)
                yield return controlPoint.Point;
        }
    }
}
