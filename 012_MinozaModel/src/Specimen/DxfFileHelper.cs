/*
 * Reads a DXF file and turns its visible lines, circles, arcs, ellipses, polylines, lightweight
 * polylines and splines into segments. Circles and arcs stay arcs, while ellipses, polylines and
 * splines are broken into straight lines. Every drawing point goes through a ToPoint overload that
 * places drawing X on the Y axis and drawing Y on the Z axis, scaled by a factor that
 * TryCreateSegmentsFromDxf stores in a static field before any conversion. After all entities are
 * converted, the segments are transformed so the drawing is mirrored in Z and centred across Y.
 * The bounding-box size in millimetres is returned as the dimension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseUtil.Net.Unit;
using FoundationCLI.Geometry3D;
using IxMilia.Dxf;
using IxMilia.Dxf.Entities;
using ArcSegment = FoundationCLI.Geometry3D.ArcSegment;
using LineSegment = FoundationCLI.Geometry3D.LineSegment;
using Point = FoundationCLI.Geometry3D.Point;
using Vector = FoundationCLI.Geometry3D.Vector;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Converts a DXF drawing into 3D segments laid out in the Y and Z plane with X fixed at 0,
    /// scaled to millimetres, plus the overall width and height.
    /// </summary>
    internal static class DxfFileHelper
    {
        /// <summary>
        /// Shared by all ToPoint overloads and by the radii. It is only valid after
        /// TryCreateSegmentsFromDxf has set it for the current file, and each call overwrites it.
        /// </summary>
        private static float _conversionFactor;

        public static DxfFile LoaDxfFile(string dxfFilename)
        {
            return DxfFile.Load(dxfFilename);
        }

        public static List<ISegment> TryCreateSegmentsFromDxf(DxfFile dxfFile, out Size dimension)
        {
            //get the list of segments in this feature
            var segments = new List<ISegment>();

            // The size stays zero when no conversion reaches the end, including for a null file.
            dimension = new Size();
            dimension.Width = 0;
            dimension.Height = 0;

            if (dxfFile == null)
            {
                return segments;
            }

            try
            {
                // The bounding box is read in drawing units and is scaled further down, together
                // with the segments.
                var boundingBox = dxfFile.GetBoundingBox();
                // Any drawing unit other than inches is treated as millimetres, so the factor is
                // either the inch-to-millimetre factor or 1.
                _conversionFactor = (float)UnitUtils.GetConversionFactor(dxfFile.Header.DefaultDrawingUnits == DxfUnits.Inches ? UnitType.Inch : UnitType.Millimeter, UnitType.Millimeter);

                foreach (var entity in dxfFile.Entities)
                {
                    // Entity types without a case here are skipped without error.
                    switch (entity.EntityType)
                    {
                        case DxfEntityType.Line:
                            var line = (DxfLine)entity;
                            if (line.IsVisible)
                            {
                                // Zero-length lines are skipped.
                                if (!line.P1.Equals(line.P2))
                                {
                                    segments.Add(new LineSegment(
                                        ToPoint(line.P1),
                                        ToPoint(line.P2)));
                                }
                            }
                            break;

                        case DxfEntityType.Circle:
                            var circle = (DxfCircle)entity;
                            if (circle.IsVisible)
                            {
                                // A circle becomes one full arc from 0 to 360 degrees. Its radius
                                // is scaled here because ToPoint scales only the centre, and the
                                // normal along X keeps it in the Y-Z plane.
                                segments.Add(new ArcSegment(
                                    startPoint: ToPoint(circle.Center),
                                    radius: circle.Radius * _conversionFactor,
                                    normalVector: new Vector(1, 0, 0),
                                    xAxis: new Vector(0, 0, 1),
                                    startAngle: Angle.FromDegrees(0),
                                    endAngle: Angle.FromDegrees(360)));
                            }
                            break;

                        case DxfEntityType.Arc:
                            var arc = (DxfArc)entity;
                            if (arc.IsVisible)
                            {
                                // The arc keeps the file's start and end angles in degrees, with X
                                // as its normal, so it lies in the same Y-Z plane as the converted
                                // points.
                                segments.Add(new ArcSegment(
                                    startPoint: ToPoint(arc.Center),
                                    radius: arc.Radius * _conversionFactor,
                                    normalVector: new Vector(1, 0, 0),
                                    xAxis: new Vector(0, 1, 0),
                                    startAngle: Angle.FromDegrees(arc.StartAngle),
                                    endAngle: Angle.FromDegrees(arc.EndAngle)));
                            }
                            break;

                        case DxfEntityType.Ellipse:
                            var ellipse = (DxfEllipse)entity;
                            if (ellipse.IsVisible)
                            {
                                AddEllipseSegments(ellipse, segments);
                            }

                            break;

                        case DxfEntityType.Polyline:
                            var polyline = (DxfPolyline)entity;
                            if (polyline.IsVisible)
                            {
                                // N vertices give N-1 segments, plus one closing segment when the
                                // polyline is closed; for example, 4 closed vertices give 4
                                // segments.
                                for (var i = 0; i < polyline.Vertices.Count; ++i)
                                {
                                    // at the final vertices
                                    if (i + 1 == polyline.Vertices.Count)
                                    {
                                        // if we need closed lines
                                        if (polyline.IsClosed)
                                        {
                                            // add last line loping back to the first point
                                            segments.Add(new LineSegment(ToPoint(polyline.Vertices[i]), ToPoint(polyline.Vertices.First())));
                                        }

                                        break;
                                    }

                                    //add segment
                                    segments.Add(new LineSegment(ToPoint(polyline.Vertices[i]), ToPoint(polyline.Vertices[i + 1])));
                                }
                            }

                            break;

                        case DxfEntityType.LwPolyline:
                            var lwpolyline = (DxfLwPolyline)entity;
                            // A lightweight polyline needs at least two vertices to produce any
                            // segment.
                            if (lwpolyline.IsVisible && lwpolyline.Vertices.Count > 1)
                            {
                                for (var i = 0; i < lwpolyline.Vertices.Count; ++i)
                                {
                                    // at the final point
                                    if (i + 1 == lwpolyline.Vertices.Count)
                                    {
                                        if (lwpolyline.IsClosed)
                                        {
                                            // add last line loping back to the first point
                                            segments.Add(new LineSegment(ToPoint(lwpolyline.Vertices[i]), ToPoint(lwpolyline.Vertices.First())));
                                        }
                                        break;
                                    }

                                    segments.Add(new LineSegment(ToPoint(lwpolyline.Vertices[i]), ToPoint(lwpolyline.Vertices[i + 1])));
                                }
                            }

                            break;

                        case DxfEntityType.Spline:
                            var spline = (DxfSpline)entity;
                            if (spline.IsVisible)
                            {
                                // Consecutive control points are joined directly, so a spline with
                                // 5 control points yields 4 lines, or 5 when closed.
                                for (var i = 0; i < spline.ControlPoints.Count; ++i)
                                {
                                    //
                                    // limitations
                                    // 1) we ignore the knot values for the control points and create a straight line

                                    // at the final point
                                    if (i + 1 == spline.ControlPoints.Count)
                                    {
                                        // if we need closed lines
                                        if (spline.IsClosed)
                                        {
                                            var pt1 = spline.ControlPoints[i];
                                            // The closing target is this spline's first control point.
                                            var pt2 = ToPoint(spline.ControlPoints.First().Point);

                                            // add last line loping back to the first point
                                            segments.Add(new LineSegment(ToPoint(pt1.Point), pt2));
                                        }

                                        break;
                                    }

                                    //add segment
                                    var pt01 = spline.ControlPoints[i];
                                    var pt02 = spline.ControlPoints[i + 1];

                                    segments.Add(new LineSegment(ToPoint(pt01.Point), ToPoint(pt02.Point)));
                                }
                            }

                            break;
                    }
                }

                //width is the conversion factor * the specimen dimension in x plane.  height is the specimen dimension in y plane
                dimension.Width = boundingBox.Size.X * _conversionFactor;
                dimension.Height = boundingBox.Size.Y * _conversionFactor;

                // Example for the Y shift below: a drawing running from X 10 to 50 in millimetres
                // has width 40 and minPointX 10, so the shift is -10 - 20 = -30 and the drawing
                // then spans -20 to 20 across Y.
                var minPointX = boundingBox.MinimumPoint.X * _conversionFactor;
                var maxPointY = boundingBox.MaximumPoint.Y * _conversionFactor;

                //
                // flip the model inverted the vertical requirements
                //

                var scaleMatrix = TransformationMatrix.CreateScale(new Vector(1, 1, -1));
                // Y is shifted by minus minPointX minus half the width, which centres the drawing
                // on zero. Z, which holds drawing Y, is shifted by minus maxPointY, and the scale
                // negates Z to mirror it.
                var translationMatrix = TransformationMatrix.CreateTranslation(new Vector(0, (minPointX * -1) + (dimension.Width / -2), -maxPointY));
                var transform = scaleMatrix * translationMatrix;

                // Every segment is replaced by its transformed copy, and the result is collected
                // into a new list.
                segments = segments.Select(s => s.Transform(transform)).ToList();

                return segments;
            }
            catch (Exception ex)
            {
                // A failure while converting is only written to the console. The caller receives
                // an empty list, and dimension keeps whatever was assigned before the failure.
                Console.WriteLine(ex.Message);
            }

            segments.Clear();
            return segments;
        }

        /// <summary>
        /// The ellipse is flattened to lines with the WPF geometry types, which are kept in this
        /// method so that the rest of the conversion runs where WPF is absent (Mono has none).
        /// </summary>
        private static void AddEllipseSegments(DxfEllipse ellipse, List<ISegment> segments)
        {
            // The DXF major axis is a vector, so its length is used as the major size of the WPF
            // arc and the ratio gives the minor one; a major axis of length 10 with ratio 0.5
            // gives a minor length of 5.
            var MajorAxisLength = ellipse.MajorAxis.Length;
            var MinorAxisLength = MajorAxisLength * ellipse.MinorAxisRatio;

            // Atan2 gives the direction of the major axis in radians; theta is the same angle in
            // degrees, for the rotate transform.
            var angle = Math.Atan2(ellipse.MajorAxis.Y, ellipse.MajorAxis.X);
            var theta = angle * 180.0 / Math.PI;

            // 1) Make the arc path from EllipseLowX to EllipseHighX
            var g = new PathGeometry();
            var path = new PathFigure();
            g.Figures.Add(path);

            // The start and end points come from the ellipse's own parameters in drawing units;
            // scaling happens only later, in ToPoint.
            var pt1 = ellipse.GetPointFromAngle(ellipse.StartParameter);
            var pt2 = ellipse.GetPointFromAngle(ellipse.EndParameter);

            // set start and end point
            path.StartPoint = new System.Windows.Point(pt1.X, pt1.Y);
            // The arc is drawn unrotated from the start point to the end point, as a small arc in
            // the clockwise direction; the rotation about the centre is applied afterwards through
            // the geometry transform.
            path.Segments.Add(new System.Windows.Media.ArcSegment(new System.Windows.Point(pt2.X, pt2.Y), new Size(MajorAxisLength, MinorAxisLength), Math.Abs(angle), false, SweepDirection.Clockwise, isStroked: true));

            // 2) Rotate the path around EllipseCenter by the major axis's angle
            var rotateTransform = new RotateTransform(theta, ellipse.Center.X, ellipse.Center.Y);
            // The rotated start point is kept as the target of the closing segment added after
            // flattening.
            var ptVerify = rotateTransform.Transform(new System.Windows.Point(pt1.X, pt1.Y));

            // apply transform
            g.Transform = rotateTransform;

            // 3) Flatten the path to a 2D point list
            PathGeometry flat = g.GetFlattenedPathGeometry();
            // Flattening replaces curves with polyline segments, and any other segment type is
            // skipped. A WPF figure's start point is not part of its segments' point lists, so the
            // reversed points are closed back to ptVerify, the rotated start point.
            foreach (PathFigure figure in flat.Figures)
            {
                foreach (PathSegment seg in figure.Segments)
                {
                    PolyLineSegment poly = seg as PolyLineSegment;
                    if (poly == null)
                    {
                        continue;
                    }

                    // reverse the points order 
                    var myPoints = poly.Points.Reverse().ToArray();
                    // The reversed points are joined in pairs, so k points give k-1 lines plus the
                    // closing line to ptVerify.
                    for (var i = 0; i < myPoints.Length; ++i)
                    {
                        // at the final point make it a line to the start
                        if (i + 1 == myPoints.Length)
                        {
                            var pt = myPoints[i];
                            segments.Add(new LineSegment(ToPoint(pt), ToPoint(ptVerify)));
                            break;
                        }

                        var ptA = myPoints[i];
                        var ptB = myPoints[i + 1];

                        segments.Add(new LineSegment(ToPoint(ptA), ToPoint(ptB)));
                    }
                }
            }
        }

        /// <summary>
        /// Every overload drops any drawing Z coordinate, so 3D input is flattened onto the Y-Z
        /// plane.
        /// </summary>
        private static Point ToPoint(DxfLwPolylineVertex vertex)
        {
            return new Point(0, vertex.X * _conversionFactor, vertex.Y * _conversionFactor);
        }

        private static Point ToPoint(DxfVertex vertex)
        {
            return new Point(0, vertex.Location.X * _conversionFactor, vertex.Location.Y * _conversionFactor);
        }

        private static Point ToPoint(DxfPoint pt)
        {
            return new Point(0, pt.X * _conversionFactor, pt.Y * _conversionFactor);
        }

        private static Point ToPoint(System.Windows.Point pt)
        {
            // Used for the flattened ellipse points, which WPF produced in unscaled drawing units.
            return new Point(0, pt.X * _conversionFactor, pt.Y * _conversionFactor);
        }
    }
}
