/*
 * Builds 3D solids for plate, bar and pipe specimens and for the weld seam in them, plus the 2D
 * segment outlines of a weld cross-section, its heat-affected zone and its upper and lower caps.
 * The weld profile lies in the YZ plane. DoCreateLeftSegments walks the left flank from the root
 * at Z=Height toward Z=0, CreateRightSegments mirrors it across Y=0, and AdjustToSpecimenBorders
 * fits it to the curved walls when the weld is on an axial pipe. Plates and axial pipes extrude
 * the profile along X over the weld length. Circumferential pipes revolve it about an axis along Y
 * through (0,0,OuterRadius). The private line and arc side-segment types carry each profile piece
 * through these moves and turn it into surfaces or contour segments.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using BaseUtil.Net.Math;
using FoundationCLI.Geometry3D;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    internal static class ShapeGenerator
    {
        /// <summary>
        /// The prism's reference point is (scanOffset, indexOffset, thickness/2). The scan and
        /// index offsets shift the plate in X and Y, and the Z coordinate is half the thickness.
        /// </summary>
        public static Solid GeneratePlateShape(double thickness, double length, double width, double scanOffset, double indexOffset)
        {
            return RectangularPrism.CreateAxisAlignedPrism(new Point(scanOffset, indexOffset, thickness / 2), length, width, thickness);
        }

        /// <summary>
        /// Both bar methods put the reference point at Z = radius on the X=0, Y=0 line. Unlike the
        /// plate and pipe shapes, they take no scan or index offset.
        /// </summary>
        public static Solid GenerateXOrientedBarShape(double radius, double height)
        {
            return FoundationCLI.Geometry3D.Bar.CreateXOrientedBar(new Point(0, 0, radius), radius, height);
        }

        public static Solid GenerateYOrientedBarShape(double radius, double height)
        {
            return FoundationCLI.Geometry3D.Bar.CreateYOrientedBar(new Point(0, 0, radius), radius, height);
        }

        /// <summary>
        /// Closed pipe along X with the reference point at (scanOffset, indexOffset, outerRadius).
        /// </summary>
        public static Solid GenerateXOrientedPipeShape(double innerRadius, double outerRadius, double height, double scanOffset, double indexOffset)
        {
            return FoundationCLI.Geometry3D.Pipe.CreateXOrientedPipe(new Point(scanOffset, indexOffset, outerRadius), innerRadius, outerRadius, height);
        }

        /// <summary>
        /// An opening of 0 or less, or of 360 or more, falls back to the closed pipe. Anything
        /// strictly between builds an open shell about the X axis through GeneratePipeShape.
        /// </summary>
        public static Solid GenerateXOrientedPipeShape(double innerRadius, double outerRadius, double height, double angularOpening, double scanOffset, double indexOffset)
        {
            if (angularOpening <= 0 || angularOpening >= 360)
            {
                return GenerateXOrientedPipeShape(innerRadius, outerRadius, height, scanOffset, indexOffset);
            }

            return GeneratePipeShape(new Vector(1, 0, 0), innerRadius, outerRadius, height, angularOpening, scanOffset, indexOffset);
        }

        /// <summary>
        /// The parameters come in the order indexOffset then scanOffset, the reverse of the
        /// X-oriented overload. The point is still built as (scanOffset, indexOffset, outerRadius),
        /// so callers must match this order.
        /// </summary>
        public static Solid GenerateYOrientedPipeShape(double innerRadius, double outerRadius, double height, double indexOffset, double scanOffset)
        {
            return FoundationCLI.Geometry3D.Pipe.CreateYOrientedPipe(new Point(scanOffset, indexOffset, outerRadius), innerRadius, outerRadius, height);
        }
        
        /// <summary>
        /// Uses the same opening rule as the X-oriented overload. It forwards the offsets to
        /// GeneratePipeShape in that method's scanOffset, indexOffset order.
        /// </summary>
        public static Solid GenerateYOrientedPipeShape(double innerRadius, double outerRadius, double height, double angularOpening, double indexOffset, double scanOffset)
        {
            if (angularOpening <= 0 || angularOpening >= 360)
            {
                return GenerateYOrientedPipeShape(innerRadius, outerRadius, height, indexOffset, scanOffset);
            }
            return GeneratePipeShape(new Vector(0, 1, 0), innerRadius, outerRadius, height, angularOpening, scanOffset, indexOffset);
        }

        /// <summary>
        /// Builds an open pipe from four surfaces: the outer and inner cylindrical shells and the
        /// two end faces at ±height/2 along orientation. All four share centerPoint, the (0,0,1)
        /// reference direction and the same angle range, centred on 180 degrees. For angularOpening
        /// 90, firstAngle is 135 and lastAngle is 225. The solid holds only these four surfaces.
        /// </summary>
        public static Solid GeneratePipeShape(Vector orientation, double innerRadius, double outerRadius, double height, double angularOpening, double scanOffset, double indexOffset)
        {
            var centerPoint = new Point(scanOffset, indexOffset, outerRadius);
            var normalVector = new Vector(0, 0, 1);
            var firstAngle = Angle.FromDegrees(180.0 - 0.5 * angularOpening);
            var lastAngle = Angle.FromDegrees(180.0 + 0.5 * angularOpening);
            return new CustomSolid(new Surface[]
            {
                new CylindricalArcSurface(centerPoint, outerRadius, height, orientation, normalVector, firstAngle, lastAngle),
                new CylindricalArcSurface(centerPoint, innerRadius, height, orientation, normalVector, firstAngle, lastAngle),
                CreateArcRingSurface(centerPoint.MovedAlongAxis(orientation, -0.5 * height), innerRadius, outerRadius, orientation, normalVector, firstAngle, lastAngle),
                CreateArcRingSurface(centerPoint.MovedAlongAxis(orientation, 0.5 * height), innerRadius, outerRadius, orientation, normalVector, firstAngle, lastAngle)
            });
        }

        /// <summary>
        /// Builds an annular sector: a full ring between the two radii, intersected with a disk
        /// sector of the outer radius limited to the given angles. The ring's plane normal is the
        /// pipe axis, and radialDirection is the zero-angle reference.
        /// </summary>
        private static Surface CreateArcRingSurface(Point centroid, double innerRadius, double outerRadius, Vector planeNormal, Vector radialDirection, Angle firstAngle, Angle lastAngle)
        {
            var ring = new Ring(centroid, innerRadius, outerRadius, planeNormal);
            var arcSector = new DiskSector(centroid, outerRadius, planeNormal, radialDirection, firstAngle, lastAngle);
            return ComplexFlatSurface.CreateIntersectionOfFlatSurfaces(ring, arcSector);
        }

        /// <summary>
        /// Picks the weld layout from PipeScanOriention: null means a plate, Axial an axial pipe,
        /// and any other value a circumferential pipe. The surface builders return null for
        /// degenerate pieces, such as zero-length segments or polygons with coincident corners.
        /// Those nulls are dropped before the solid is built.
        /// </summary>
        public static ISolid CreateWeldGeometry(Weld weld)
        {
            IEnumerable<Surface> surfaces;
            if (weld.PipeScanOriention == null)
            {
                surfaces = CreateWeldShapeForPlate(weld);
            }
            else if (weld.PipeScanOriention == ScanOrientation.Axial)
            {
                surfaces = CreateWeldShapeForAxialPipe(weld);
            }
            else
            {
                surfaces = CreateWeldShapeForCircumferentialPipe(weld);
            }
            
            return new CustomSolid(surfaces.Where(surface => surface != null).ToList());
        }

        /// <summary>
        /// Wraps the closed cross-section outline from ExtractEndContour in a contour. The lazy
        /// generator is materialised into a list first.
        /// </summary>
        public static IContour CreateSideContour(Weld weld)
        {
            return new Contour(ExtractEndContour(weld).ToList());
        }

        /// <summary>
        /// Returns the left flank as geometry segments. For a straight-left weld it is the single
        /// land line, Offset left of the axis. Otherwise it is the profile, flipped and reversed.
        /// </summary>
        public static IEnumerable<ISegment> CreateLeftSideSegments(Weld weld)
        {
            if (weld.Symmetry.Value == WeldSymmetry.StraightLeft)
            {
                // The straight side is the land, Offset left of the axis.
                double landOffset = weld.Offset.Value;
                // topDown swaps the clipped line's ends and the reversed conversion swaps them
                // back. The result is one segment running from the Height end toward Z=0.
                return ConvertToGeometrySegments(CreateStraightSegment(weld, 0.0, -landOffset, true), true);
            }

            // Each segment is flipped and the order is reversed. The path therefore starts at the
            // last profile point, nearest Z=0, and ends at the root start at Z=Height.
            return CreateLeftSegments(weld, 0.0).ConvertToGeometrySegments(true).Reverse();
        }

        /// <summary>
        /// Mirror of CreateLeftSideSegments. A straight-right weld gives the land at +Offset;
        /// otherwise the mirrored profile comes back in the same flipped, reversed order.
        /// </summary>
        public static IEnumerable<ISegment> CreateRightSideSegments(Weld weld)
        {
            if (weld.Symmetry.Value == WeldSymmetry.StraightRight)
            {
                double landOffset = weld.Offset.Value;
                return ConvertToGeometrySegments(CreateStraightSegment(weld, 0.0, landOffset, true), true);
            }

            return CreateRightSegments(weld, 0.0).ConvertToGeometrySegments(true).Reverse();
        }

        /// <summary>
        /// Builds the left heat-affected-zone boundary: the weld's left flank shifted by HazWidth
        /// in -Y and clipped again to the specimen. A width within 1e-6 of zero gives no segments.
        /// For axial pipes two arcs close the band between the flank and the shifted copy. One lies
        /// on the outer circle between their lowest-Z points, the other on the inner circle
        /// (OuterRadius - Height) between their highest-Z points.
        /// </summary>
        public static IEnumerable<ISegment> CreateLeftSideHazSegments(Weld weld)
        {
            if (weld.HazWidth.Value.AreApproximatelyEqual(0, 1e-06))
            {
                return Enumerable.Empty<ISegment>();
            }

            List<ISegment> leftSegments;
            IEnumerable<ISideSegment> weldSegments;
            if (weld.Symmetry.Value == WeldSymmetry.StraightLeft)
            {
                double landOffset = weld.Offset.Value;
                // Not topDown, so the land runs from Z=Height toward Z=0, like the profile
                // segments.
                weldSegments = CreateStraightSegment(weld, 0.0, -landOffset, false);
            }
            else
            {
                weldSegments = CreateLeftSegments(weld, 0.0);
            }

            // weldSegments is enumerated here and again below. Each enumeration re-runs the lazy
            // generator behind it, which yields equal segments.
            var hazSegments = weldSegments.Select(s => s.TranslatedBy(new Vector(0, -weld.HazWidth.Value, 0)));
            // The shifted copy's ends no longer sit on the pipe walls, so it is clipped again:
            // extended back to the inner circle and cut at the outer one. For plates and
            // circumferential pipes this step passes the segments through unchanged.
            leftSegments = AdjustToSpecimenBorders(weld, hazSegments, 0.0).ConvertToGeometrySegments(false).ToList();

            if (weld.PipeScanOriention == ScanOrientation.Axial)
            {
                var weldLeftSegments = weldSegments.ConvertToGeometrySegments(false).ToList();
                // Both arcs are centred on the pipe axis point (0,0,OuterRadius), with (1,0,0) as
                // normal and (0,1,0) as reference direction.
                var arcCenter = new Point(0.0, 0.0, weld.OuterRadius);
                var startLeftSegmentPoint = FindStartSegmentPoint(leftSegments);
                var startWeldSegmentPoint = FindStartSegmentPoint(weldLeftSegments);
                // The outer-wall arc runs from the HAZ line to the weld flank. The right-hand
                // method lists the weld point first, so both bands are drawn in increasing Y.
                var arcSegment = new ArcSegment(arcCenter, weld.OuterRadius, new Vector(1, 0, 0), new Vector(0, 1, 0), 
                    startLeftSegmentPoint, startWeldSegmentPoint);

                var innerRadius = weld.OuterRadius - weld.Height.Value;
                var endLeftSegmentPoint = FindEndSegmentPoint(leftSegments);
                var endWeldSegmentPoint = FindEndSegmentPoint(weldLeftSegments);
                var arcSegmentForSideSurface = new ArcSegment(arcCenter, innerRadius, new Vector(1, 0, 0), new Vector(0, 1, 0),
                    endLeftSegmentPoint, endWeldSegmentPoint);
                leftSegments.Add(arcSegment);
                leftSegments.Add(arcSegmentForSideSurface);
            }

            return leftSegments;
        }

        public static IEnumerable<ISegment> CreateRightSideHazSegments(Weld weld)
        {
            if (weld.HazWidth.Value.AreApproximatelyEqual(0, 1e-06))
            {
                return Enumerable.Empty<ISegment>();
            }

            List<ISegment> rightSegments;
            IEnumerable<ISideSegment> weldSegments;
            if (weld.Symmetry.Value == WeldSymmetry.StraightRight)
            {
                double landOffset = weld.Offset.Value;
                weldSegments = CreateStraightSegment(weld, 0.0, landOffset, false);
            }
            else
            {
                weldSegments = CreateRightSegments(weld, 0.0);
            }

            // +HazWidth moves the right flank outward in +Y, mirroring the left side.
            var hazSegments = weldSegments.Select(s => s.TranslatedBy(new Vector(0, weld.HazWidth.Value, 0)));
            rightSegments = AdjustToSpecimenBorders(weld, hazSegments, 0.0).ConvertToGeometrySegments(false).ToList();

            if (weld.PipeScanOriention == ScanOrientation.Axial)
            {
                var weldRightSegments = weldSegments.ConvertToGeometrySegments(false).ToList();
                var arcCenter = new Point(0.0, 0.0, weld.OuterRadius);
                var startWeldSegmentPoint = FindStartSegmentPoint(weldRightSegments);
                var startRightSegmentPoint = FindStartSegmentPoint(rightSegments);
                var arcSegment = new ArcSegment(arcCenter, weld.OuterRadius, new Vector(1, 0, 0), new Vector(0, 1, 0),
                    startWeldSegmentPoint, startRightSegmentPoint);

                var innerRadius = weld.OuterRadius - weld.Height.Value;
                var endWeldSegmentPoint = FindEndSegmentPoint(weldRightSegments);
                var endRightSegmentPoint = FindEndSegmentPoint(rightSegments);
                var arcSegmentForSideSurface = new ArcSegment(arcCenter, innerRadius, new Vector(1, 0, 0), new Vector(0, 1, 0),
                    endWeldSegmentPoint, endRightSegmentPoint);
                rightSegments.Add(arcSegment);
                rightSegments.Add(arcSegmentForSideSurface);
            }
            return rightSegments;
        }

        /// <summary>
        /// Returns the lowest-Z endpoint of any segment, which is the end on the upper-cap side.
        /// OrderBy is stable, so ties keep the first point found. An empty list yields
        /// default(Point).
        /// </summary>
        private static Point FindStartSegmentPoint(IReadOnlyList<ISegment> segments)
        {
            var allPoints = new List<Point>();
            foreach (var segment in segments)
            {
                allPoints.Add(segment.FirstPoint);
                allPoints.Add(segment.SecondPoint);
            }

            return allPoints.OrderBy(p => p.Z).FirstOrDefault();
        }
        
        /// <summary>
        /// Returns the highest-Z endpoint, which is the end on the root side. Ties and empty input
        /// behave as in FindStartSegmentPoint.
        /// </summary>
        private static Point FindEndSegmentPoint(IReadOnlyList<ISegment> segments)
        {
            var allPoints = new List<Point>();
            foreach (var segment in segments)
            {
                allPoints.Add(segment.FirstPoint);
                allPoints.Add(segment.SecondPoint);
            }

            return allPoints.OrderByDescending(p => p.Z).FirstOrDefault();
        }

        /// <summary>
        /// Builds the upper cap outline on the low-Z face, bulging to smaller Z from the lowest-Z
        /// ends of both flanks. Nothing is returned if either flank is empty, or if the cap height
        /// or width is about zero. capWidth is a half-width: the cap ends are placed at the cap
        /// centre's Y ± capWidth and keep their own Z.
        /// </summary>
        public static IEnumerable<ISegment> CreateUpperCapSideSegments(Weld weld, IReadOnlyList<ISegment> leftSegments, IReadOnlyList<ISegment> rightSegments)
        {
            if (!leftSegments.Any() || !rightSegments.Any())
            {
                return Enumerable.Empty<ISegment>();
            }

            bool pipeIsSpecimen = weld.PipeScanOriention == ScanOrientation.Axial;

            var leftStartPoint = FindStartSegmentPoint(leftSegments);
            var rightStartPoint = FindStartSegmentPoint(rightSegments);

            double capHeight = weld.UpperCap.Height.Value;
            double capWidth = weld.UpperCap.Width.Value;

            if (capHeight.AreApproximatelyEqual(0) || capWidth.AreApproximatelyEqual(0))
            {
                return Enumerable.Empty<ISegment>();
            }

            // Example: flank ends at Y=-3 and Y=3, both at Z=0, with capHeight 1 and capWidth 4,
            // give capCenter (x,0,-1) and cap ends (x,-4,0) and (x,4,0).
            var startBottomVector = rightStartPoint - leftStartPoint;
            var capCenter = leftStartPoint + 0.5 * startBottomVector;

            capCenter = new Point(capCenter.X, capCenter.Y, leftStartPoint.Z - capHeight);
            leftStartPoint = new Point(leftStartPoint.X, capCenter.Y - capWidth, leftStartPoint.Z);
            rightStartPoint = new Point(rightStartPoint.X, capCenter.Y + capWidth, rightStartPoint.Z);
            // This is the full height of the bounding ellipse. The arc uses half of the ellipse,
            // so the bulge equals capHeight.
            float arcDiameter = (float)capHeight * 2;
            ArcSegment pipeInnnerArcSegment = null;
            // When each flank is a single segment on an axial pipe, the cap is drawn as three
            // straight lines instead of a curve.
            bool flattenArc = leftSegments.Count == 1 && rightSegments.Count == 1 && pipeIsSpecimen;
            if (pipeIsSpecimen)
            {
                // Each cap end is moved onto the outer wall. A vertical line at its Y, from
                // Z=Height to Z=0, is clipped by AdjustToSpecimenBorders, and its End, which is
                // cut at the outer circle, is taken.
                leftStartPoint = AdjustToSpecimenBorders(weld, new[]
                {
                    new LineSideSegment(new Point(leftStartPoint.X, leftStartPoint.Y, weld.Height.Value),
                        new Point(leftStartPoint.X, leftStartPoint.Y, 0))
                }, 0).First().End;

                rightStartPoint = AdjustToSpecimenBorders(weld, new[]
                {
                    new LineSideSegment(new Point(rightStartPoint.X, rightStartPoint.Y, weld.Height.Value),
                        new Point(rightStartPoint.X, rightStartPoint.Y, 0))
                }, 0).First().End;

                // This line runs to the origin, which lies on the outer circle, so its clipped End
                // is the pipe surface below the cap centre.
                capCenter = AdjustToSpecimenBorders(weld, new[]
                {
                    new LineSideSegment(new Point(capCenter.X, capCenter.Y, weld.Height.Value),
                        new Point(0, 0, 0))
                }, 0).First().End;
                // The bulge is measured from the chord through the cap ends, which sit higher in Z
                // on the curved wall. Example: OuterRadius 10 and ends at Y=±4 give Z = 10 -
                // sqrt(84) ≈ 0.835. With the centre clipped to Z=0 and capHeight 1, the offset is
                // 1.835 and the new centre Z is -1. The arc then peaks capHeight outside the
                // surface at Y=0.
                var pipeRadiusOffset = Math.Abs(capCenter.Z - capHeight - leftStartPoint.Z);
                capCenter = new Point(capCenter.X, capCenter.Y, leftStartPoint.Z - pipeRadiusOffset);
                arcDiameter = (float)(pipeRadiusOffset * 2);


                // An arc of radius OuterRadius about the pipe axis between the two cap ends. It is
                // appended inverted at the end, so the outline closes back along the pipe surface.
                pipeInnnerArcSegment = new ArcSegment(new Point(0, 0, weld.OuterRadius), weld.OuterRadius, new Vector(1, 0, 0), new Vector(0, 1, 0),
                    leftStartPoint, rightStartPoint);

            }

            var capSideSegments = new List<ISideSegment>();
            if (flattenArc)
            {
                // Flat cap: from the left end to Z = capCenter.Z, across to the right end's Y, and
                // back to the right end, all at X=0.
                capSideSegments.Add(new LineSideSegment(leftStartPoint, new Point(0, leftStartPoint.Y, capCenter.Z)));
                capSideSegments.Add(new LineSideSegment(new Point(0, leftStartPoint.Y, capCenter.Z), new Point(0, rightStartPoint.Y, capCenter.Z)));
                capSideSegments.Add(new LineSideSegment(new Point(0, rightStartPoint.Y, capCenter.Z), rightStartPoint));
            }
            else
            {
                using (var arcPath = new GraphicsPath())
                {
                    // Asymmetric welds on axial pipes use a cardinal spline with tension 1. It
                    // passes through the right end, a peak at the ends' middle Y and capCenter.Z,
                    // and then the left end.
                    if (pipeIsSpecimen && weld.Symmetry.Value != WeldSymmetry.Symmetric)
                    {
                        var middlePoint = leftStartPoint + 0.5 * (rightStartPoint - leftStartPoint);
                        arcPath.AddCurve(new[]
                        {
                            new System.Drawing.PointF((float)rightStartPoint.Y, (float)rightStartPoint.Z),
                            new System.Drawing.PointF((float)middlePoint.Y, (float) capCenter.Z),
                            new System.Drawing.PointF((float)leftStartPoint.Y, (float)leftStartPoint.Z),
                        }, 1f);
                    }
                    else
                    {
                        // Half-ellipse in (Y,Z) coordinates. The rectangle spans Y from the left
                        // end over 2·capWidth and Z from capCenter.Z over arcDiameter, so the
                        // ellipse is centred at the ends' Z. The arc starts at angle 0, the right
                        // end, and sweeps -180 through the top at Z = capCenter.Z to the left end.
                        arcPath.AddArc(new System.Drawing.RectangleF((float)leftStartPoint.Y, (float)capCenter.Z, (float)capWidth * 2, arcDiameter),
                            0, -180);
                    }

                    // flatten is required to correctly use PathPoints
                    using (var matrix = new Matrix())
                    {
                        // Flatten replaces curve pieces by line pieces within 0.1 units.
                        // PathPoints then holds points on the curve rather than Bézier control
                        // points.
                        arcPath.Flatten(matrix, 0.1f);
                    }

                    // The points come out from right to left. Reverse makes them run left to
                    // right, and Distinct drops repeated points so no zero-length segments are
                    // made.
                    var pathPoints = arcPath.PathPoints.AsEnumerable().Reverse().Distinct().ToArray();
                    for (int i = 0; i < pathPoints.Length - 1; i++)
                    {
                        var first = pathPoints[i];
                        var second = pathPoints[i + 1];
                        // Path X becomes Y and path Y becomes Z. Every cap segment is placed at
                        // X=0.
                        capSideSegments.Add(new LineSideSegment(new Point(0, first.X, first.Y), new Point(0, second.X, second.Y)));
                        if (i + 1 == pathPoints.Length)
                        {
                            capSideSegments.Add(new LineSideSegment(new Point(0, second.X, second.Y), new Point(0, first.X, first.Y)));
                        }
                    }
                }
            }

            // The segments are converted without flipping. For axial pipes the inverted wall arc
            // then runs from the right end back to the left, closing the outline.
            var geomSegments = capSideSegments.ConvertToGeometrySegments(false).ToList();
            if (pipeIsSpecimen)
            {
                geomSegments.Add(pipeInnnerArcSegment.Inverse());
            }

            return geomSegments;
        }

        /// <summary>
        /// Builds the lower cap on the root side, from the highest-Z flank ends, bulging toward
        /// larger Z. The early exits and the half-width rule match the upper cap.
        /// </summary>
        public static IEnumerable<ISegment> CreateLowerCapSideSegments(Weld weld, IReadOnlyList<ISegment> leftSegments, IReadOnlyList<ISegment> rightSegments)
        {
            if (!leftSegments.Any() || !rightSegments.Any())
            {
                return Enumerable.Empty<ISegment>();
            }

            bool pipeIsSpecimen = weld.PipeScanOriention == ScanOrientation.Axial;

            var leftStartPoint = FindEndSegmentPoint(leftSegments);
            var rightStartPoint = FindEndSegmentPoint(rightSegments);

            double capHeight = weld.LowerCap.Height.Value;
            double capWidth = weld.LowerCap.Width.Value;

            if (capHeight.AreApproximatelyEqual(0) || capWidth.AreApproximatelyEqual(0))
            {
                return Enumerable.Empty<ISegment>();
            }

            var startBottomVector = rightStartPoint - leftStartPoint;
            var capCenter = leftStartPoint + 0.5 * startBottomVector;

            // capCenter.Z (the ends' Z minus capHeight) is the top of the arc's bounding
            // rectangle. The ellipse is therefore centred at the ends' Z, and a sweep from 0 to
            // 180 reaches Z + capHeight.
            capCenter = new Point(capCenter.X, capCenter.Y, leftStartPoint.Z - capHeight);
            leftStartPoint = new Point(leftStartPoint.X, capCenter.Y - capWidth, leftStartPoint.Z);
            rightStartPoint = new Point(rightStartPoint.X, capCenter.Y + capWidth, rightStartPoint.Z);
            float arcDiameter = (float)capHeight * 2;
            ArcSegment pipeInnnerArcSegment = null;
            bool flattenArc = leftSegments.Count == 1 && rightSegments.Count == 1 && pipeIsSpecimen;
            if (pipeIsSpecimen)
            {
                // Each cap end is moved onto the inner wall. The clipped vertical line's Start is
                // where it was extended back to the inner circle.
                leftStartPoint = AdjustToSpecimenBorders(weld, new[]
                {
                    new LineSideSegment(new Point(leftStartPoint.X, leftStartPoint.Y, weld.Height.Value),
                        new Point(leftStartPoint.X, leftStartPoint.Y, 0))
                }, 0).First().Start;

                rightStartPoint = AdjustToSpecimenBorders(weld, new[]
                {
                    new LineSideSegment(new Point(rightStartPoint.X, rightStartPoint.Y, weld.Height.Value),
                        new Point(rightStartPoint.X, rightStartPoint.Y, 0))
                }, 0).First().Start;

                // Along Y=0 the inner circle meets this line at Z=Height and at 2·OuterRadius -
                // Height. The hit nearer the origin is kept, so capCenter lands at Z=Height.
                capCenter = AdjustToSpecimenBorders(weld, new[]
                {
                    new LineSideSegment(new Point(0, 0, weld.Height.Value),
                        new Point(0, 0, 0))
                }, 0).First().Start;

                // Example: OuterRadius 50 and Height 2 put ends at Y=±2 on the inner wall at Z ≈
                // 2.042. With capHeight 1 the offset is 2 + 1 - 2.042 = 0.958, and the rectangle
                // top becomes Z ≈ 1.084. The arc then peaks at Z = 3, capHeight beyond the root
                // face at Y=0.
                var pipeRadiusOffset = capCenter.Z + capHeight - leftStartPoint.Z;
                capCenter = new Point(capCenter.X, capCenter.Y, leftStartPoint.Z - pipeRadiusOffset);
                arcDiameter = (float)(pipeRadiusOffset * 2);

                // Inner-wall arc of radius OuterRadius - Height between the cap ends, with
                // (0,-1,0) as reference. It is appended as built, after the cap path that ends at
                // the left end.
                pipeInnnerArcSegment = new ArcSegment(new Point(0, 0, weld.OuterRadius), weld.OuterRadius - weld.Height.Value, new Vector(1, 0, 0), new Vector(0, -1, 0),
                    leftStartPoint, rightStartPoint);
            }

            var capSideSegments = new List<ISideSegment>();
            if (flattenArc)
            {
                // Flat lower cap: from the right end to Z = Height + capHeight, across to the left
                // end's Y, and back to the left end.
                var zOfLowerCapEnds = weld.Height.Value + capHeight;
                capSideSegments.Add(new LineSideSegment(rightStartPoint, new Point(0, rightStartPoint.Y, zOfLowerCapEnds)));
                capSideSegments.Add(new LineSideSegment(new Point(0, rightStartPoint.Y, zOfLowerCapEnds), new Point(0, leftStartPoint.Y, zOfLowerCapEnds)));
                capSideSegments.Add(new LineSideSegment(new Point(0, leftStartPoint.Y, zOfLowerCapEnds), leftStartPoint));
            }
            else
            {
                using (var arcPath = new GraphicsPath())
                {
                    // The sweep from 0 to 180 runs from the right end, through the peak at larger
                    // Z, to the left end. The points are used in that order, not reversed.
                    arcPath.AddArc(new System.Drawing.RectangleF((float)leftStartPoint.Y, (float)capCenter.Z, (float)capWidth * 2, arcDiameter), 0, 180);

                    // flatten is required to correctly use PathPoints
                    using (var matrix = new Matrix())
                    {
                        arcPath.Flatten(matrix, 0.1f);
                    }

                    var pathPoints = arcPath.PathPoints.Distinct().ToArray();
                    for (int i = 0; i < pathPoints.Length - 1; i++)
                    {
                        var first = pathPoints[i];
                        var second = pathPoints[i + 1];
                        capSideSegments.Add(new LineSideSegment(new Point(0, first.X, first.Y), new Point(0, second.X, second.Y)));
                        if (i + 1 == pathPoints.Length)
                        {
                            capSideSegments.Add(new LineSideSegment(new Point(0, second.X, second.Y), new Point(0, first.X, first.Y)));
                        }
                    }
                }
            }

            var geomSegments = capSideSegments.ConvertToGeometrySegments(false).ToList();
            if (pipeIsSpecimen)
            {
                geomSegments.Add(pipeInnnerArcSegment);
            }

            return geomSegments;
        }

        /// <summary>
        /// Straight-left and straight-right welds replace one flank by the vertical land. Every
        /// other symmetry value, Symmetric included, uses the mirrored profile on both sides.
        /// </summary>
        private static IEnumerable<ISegment> ExtractEndContour(Weld weld)
        {
            switch (weld.Symmetry.Value)
            {
                case WeldSymmetry.StraightLeft:
                    return ExtractEndContourStraightLeft(weld);
                case WeldSymmetry.StraightRight:
                    return ExtractEndContourStraightRight(weld);
                default:
                    return ExtractEndContourSymmetric(weld);
            }
        }

        /// <summary>
        /// The left list is reversed, and LinkSegments also flips each left segment, so the left
        /// flank is walked from the cap side down to the root. The right side is the straight land,
        /// built topDown.
        /// </summary>
        private static IEnumerable<ISegment> ExtractEndContourStraightRight(Weld weld)
        {
            double landOffset = weld.Offset.Value;
            List<ISideSegment> frontLeftSegments = CreateLeftSegments(weld, 0.0).ToList();
            List<ISideSegment> frontRightSegments = CreateStraightSegment(weld, 0.0, landOffset, true).ToList();
            frontLeftSegments.Reverse();
            var linkedSegments = LinkSegments(weld, frontLeftSegments, frontRightSegments);
            foreach (var linkedSegment in linkedSegments)
            {
                yield return linkedSegment;
            }
        }

        /// <summary>
        /// Both flanks come from the same left profile; the right one is its mirror across Y=0.
        /// </summary>
        private static IEnumerable<ISegment> ExtractEndContourSymmetric(Weld weld)
        {
            List<ISideSegment> frontLeftSegments = CreateLeftSegments(weld, 0.0).ToList();
            List<ISideSegment> frontRightSegments = CreateRightSegments(weld, 0.0).ToList();
            frontLeftSegments.Reverse();
            var linkedSegments = LinkSegments(weld, frontLeftSegments, frontRightSegments);
            foreach (var linkedSegment in linkedSegments)
            {
                yield return linkedSegment;
            }
        }

        /// <summary>
        /// The straight left land is one segment, so its list needs no reversal.
        /// </summary>
        private static IEnumerable<ISegment> ExtractEndContourStraightLeft(Weld weld)
        {
            double landOffset = weld.Offset.Value;
            List<ISideSegment> frontLeftSegments = CreateStraightSegment(weld, 0.0, -landOffset, true).ToList();
            List<ISideSegment> frontRightSegments = CreateRightSegments(weld, 0.0).ToList();
            var linkedSegments = LinkSegments(weld, frontLeftSegments, frontRightSegments);
            foreach (var linkedSegment in linkedSegments)
            {
                yield return linkedSegment;
            }
        }

        /// <summary>
        /// Chains the outline in four parts: the left segments flipped; a bridge from the Start of
        /// the last left entry to the Start of the first right entry; the right segments as built;
        /// and a closing line from the right's last End to the left's first End. The bridge is
        /// tried only when a root angle or land offset is positive; a mirrored profile with neither
        /// starts both flanks on Y=0. Either line is skipped when its ends already coincide. Both
        /// inputs must be non-empty, because First and Last throw otherwise.
        /// </summary>
        private static IEnumerable<ISegment> LinkSegments(IWeld weld, IReadOnlyCollection<ISideSegment> frontLeftSegments, IReadOnlyCollection<ISideSegment> frontRightSegments)
        {
            foreach (var segment in frontLeftSegments.ConvertToGeometrySegments(true))
            {
                yield return segment;
            }

            var landOffset = weld.Offset.Value;
            if ((weld.Root.Angle.Value).IsGreaterThan(0) || landOffset.IsGreaterThan(0))
            {
                var lastPointInLeftContour = frontLeftSegments.Last().Start;
                var firstPointInRightContour = frontRightSegments.First().Start;
                if (!lastPointInLeftContour.IsApproximatelyEqualTo(firstPointInRightContour))
                {
                    yield return new LineSegment(lastPointInLeftContour, firstPointInRightContour);
                }
            }

            foreach (var segment in frontRightSegments.ConvertToGeometrySegments(false))
            {
                yield return segment;
            }

            var lastPointInRightContour = frontRightSegments.Last().End;
            var firstPointInLeftContour = frontLeftSegments.First().End;

            if (!lastPointInRightContour.IsApproximatelyEqualTo(firstPointInLeftContour))
            {
                yield return new LineSegment(lastPointInRightContour, firstPointInLeftContour);
            }
        }

        /// <summary>
        /// Builds a vertical line at (distanceX, distanceY) from Z=Height to Z=0, clipped to the
        /// pipe walls for axial pipes. With topDown only the first clipped segment is kept, with
        /// its ends swapped, so it runs from the Z=0 end to the Height end.
        /// </summary>
        private static IEnumerable<ISideSegment> CreateStraightSegment(Weld weld, double distanceX, double distanceY, bool topDown)
        {
            var zeroPoint = new Point(distanceX, distanceY, 0);
            var heightPoint = new Point(distanceX, distanceY, weld.Height.Value);

            var rawSegments = AdjustToSpecimenBorders(weld, new ISideSegment[]
            {
                new LineSideSegment(heightPoint, zeroPoint)
            }, distanceX);

            if (topDown)
            {
                var firstRawSegment = rawSegments.First();
                return new ISideSegment[]
                {
                    new LineSideSegment(firstRawSegment.End, firstRawSegment.Start)
                };
            }

            return rawSegments;
        }

        /// <summary>
        /// Mirrors the profile across the plane Y=0. The left profile is materialised first, and
        /// the result is a list, so callers can enumerate it repeatedly without rebuilding it.
        /// </summary>
        private static IEnumerable<ISideSegment> CreateRightSegments(Weld weld, double distanceX)
        {
            var normal = new Vector(0, 1, 0);
            var xzPlane = new Plane(normal, new Point(0, 0, 0));
            return CreateLeftSegments(weld, distanceX).ToList().Select(segment => segment.Reflected(xzPlane)).ToList();
        }

        /// <summary>
        /// Lazy conversion. reversed asks each segment for its flipped geometry but keeps the
        /// sequence order.
        /// </summary>
        private static IEnumerable<ISegment> ConvertToGeometrySegments(this IEnumerable<ISideSegment> segments, bool reversed)
        {
            return segments.Select(s => s.ToGeometrySegment(reversed));
        }

        /// <summary>
        /// Profile segments from DoCreateLeftSegments, clipped to the pipe walls when the weld is
        /// on an axial pipe.
        /// </summary>
        private static IEnumerable<ISideSegment> CreateLeftSegments(Weld weld, double distanceX)
        {
            return AdjustToSpecimenBorders(weld, DoCreateLeftSegments(weld, distanceX), distanceX);
        }
        
        /// <summary>
        /// For axial pipes the profile, drawn with flat Z levels, is fitted to the curved walls in
        /// the plane X = distanceX around the axis point (distanceX, 0, OuterRadius). If the first
        /// segment's Start already lies on or outside the outer circle, every segment is yielded
        /// unchanged. Otherwise the first segment is extended back to the inner circle and each
        /// segment is cut at the outer circle. The walk stops after the first cut segment whose own
        /// Start was inside the outer radius. Plates and circumferential pipes pass through
        /// unchanged.
        /// </summary>
        private static IEnumerable<ISideSegment> AdjustToSpecimenBorders(Weld weld, IEnumerable<ISideSegment> segments, double distanceX)
        {
            if (weld.PipeScanOriention == ScanOrientation.Axial)
            {
                var pipeCenter = new Point(distanceX, 0, weld.OuterRadius);
                var pipeInnerCircle = new ArcSegment(pipeCenter, weld.OuterRadius - weld.Height.Value, new Vector(1, 0, 0), new Vector(0, 0, 1), Angle.FromDegrees(0), Angle.FromDegrees(360));
                var pipeOuterCircle = new ArcSegment(pipeCenter, weld.OuterRadius, new Vector(1, 0, 0), new Vector(0, 0, 1), Angle.FromDegrees(0), Angle.FromDegrees(360));
                bool first = true;
                bool keepAsIs = false;
                foreach (var segment in segments)
                {
                    bool isIntersected = false;
                    var adjustedSegment = segment;
                    if (first)
                    {
                        // Example: with OuterRadius 10 and Height 2, a Start at (0,-4,2) is
                        // sqrt(16+64) ≈ 8.94 from the axis point. That is between the inner radius
                        // (8) and the outer radius (10), so the segment gets extended back to the
                        // inner circle.
                        if (DistanceTo(segment.Start, pipeCenter).IsGreaterThanOrEqual(weld.OuterRadius))
                        {
                            keepAsIs = true;
                        }
                        else
                        {
                            adjustedSegment = segment.PrependToReach(pipeInnerCircle);
                        }
                    }

                    // In keepAsIs mode no truncation runs and isIntersected stays false, so the
                    // loop never stops early.
                    yield return keepAsIs ? adjustedSegment : adjustedSegment.TruncatedAtIntersection(pipeOuterCircle, out isIntersected);
                    first = false;
                    if (isIntersected && DistanceTo(segment.Start, pipeCenter).IsSmallerThan(weld.OuterRadius))
                    {
                        break;
                    }
                }
            }
            else
            {
                foreach (var segment in segments)
                {
                    yield return segment;
                }
            }
        }

        /// <summary>
        /// Walks the left flank from the root at Z=Height toward Z=0; each segment starts where the
        /// previous one ended. The left side is at negative Y, so offsets and widths are
        /// subtracted.
        /// </summary>
        private static IEnumerable<ISideSegment> DoCreateLeftSegments(Weld weld, double distanceX)
        {
            // Radians per degree; each stored angle in degrees is multiplied by it.
            double deg2Rad = AngleConversion.ConvertDegreesToRadians(1.0);
            double landOffset = weld.Offset.Value;
            Point lastPoint;

            Point currentPoint;
            // Angled root: the flank starts rootMaxWidth further left at Z=Height and narrows to Y
            // = -Offset over the root height. Example: Offset 1, root height 2, root angle 30° and
            // Height 10 give rootMaxWidth ≈ 1.155, so the segment runs from (x, -2.155, 10) to (x,
            // -1, 8).
            if (weld.Root.Angle.Value.IsGreaterThan(0) && weld.Root.Height.Value.IsGreaterThan(0))
            {
                double rootMaxWidth = weld.Root.Height.Value * Math.Tan(weld.Root.Angle.Value * deg2Rad);

                lastPoint = new Point(distanceX, -rootMaxWidth - landOffset, weld.Height.Value);
                currentPoint = lastPoint.Moved(0, rootMaxWidth, -weld.Root.Height.Value);

                yield return new LineSideSegment(lastPoint, currentPoint);
                lastPoint = currentPoint;

                // The land for cross-penetration is a vertical step of that height at the current
                // Y.
                if (weld.LandForCrossPenetration.Height.Value.IsGreaterThan(0))
                {
                    currentPoint = MovedAlongZ(lastPoint, -weld.LandForCrossPenetration.Height.Value);
                    yield return new LineSideSegment(lastPoint, currentPoint);
                    lastPoint = currentPoint;
                }
            }
            else
            {
                // Without an angled root, root and land merge into one vertical segment at Y =
                // -Offset. It is emitted only when their summed height is positive.
                lastPoint = new Point(distanceX, -landOffset, weld.Height.Value);
                if ((weld.Root.Height.Value + weld.LandForCrossPenetration.Height.Value).IsGreaterThan(0.0))
                {
                    currentPoint = lastPoint.MovedAlongZ(-weld.Root.Height.Value - weld.LandForCrossPenetration.Height.Value);
                    yield return new LineSideSegment(lastPoint, currentPoint);
                    lastPoint = currentPoint;
                }
            }

            if (weld.HotPass.Height.Value.IsGreaterThan(0))
            {
                // V-shaped welds get a straight hot-pass flank that widens by height·tan(hot-pass
                // angle). Other types get an arc, followed by a line at the fill angle.
                if (weld.Type.Value == WeldType.VShape)
                {
                    double hotPassMaxWidth = weld.HotPass.Height.Value * Math.Tan(weld.HotPass.Angle.Value * deg2Rad);

                    currentPoint = lastPoint.Moved(0, -hotPassMaxWidth, -weld.HotPass.Height.Value);
                    yield return new LineSideSegment(lastPoint, currentPoint);
                    lastPoint = currentPoint;
                }
                else
                {
                    // The arc is centred on pointAtBorder, one hot-pass height nearer Z=0 than the
                    // current point, so its radius equals the hot-pass height.
                    var topPointOfHotPass = lastPoint;
                    var pointAtBorder = lastPoint.MovedAlongZ(-weld.HotPass.Height.Value);

                    // spherePoint lies on that circle at (-cos a, +sin a)·height from the centre
                    // in (Y,Z), where a is the fill angle. The tangent there has slope dY/dZ = tan
                    // a, the same as the fill flank, so the next line continues the arc without a
                    // kink. Example: height 2 and a = 30° put spherePoint at (-1.732, +1) from the
                    // centre, with missingHeight 1.
                    double missingHeight = Math.Sin(weld.Fill.Angle.Value * deg2Rad) * weld.HotPass.Height.Value;

                    var spherePoint = pointAtBorder.Moved(0, -Math.Cos(weld.Fill.Angle.Value * deg2Rad) * weld.HotPass.Height.Value, missingHeight);

                    lastPoint = spherePoint;

                    yield return new ArcSideSegment(pointAtBorder, topPointOfHotPass, spherePoint);

                    // This line takes back the missingHeight at the fill slope, so the hot pass
                    // ends at the centre's Z. In the example it moves Y by -0.577 and Z by -1.
                    if (missingHeight.IsGreaterThan(0))
                    {
                        currentPoint = lastPoint.Moved(0,
                            -Math.Tan(weld.Fill.Angle.Value * deg2Rad) * missingHeight, -missingHeight);

                        yield return new LineSideSegment(lastPoint, currentPoint);
                        lastPoint = currentPoint;
                    }
                }
            }

            // Fill flank: widens by fillHeight·tan(fill angle) over the fill height. For example,
            // height 6 at 30° moves Y by about -3.464.
            if (weld.Fill.Height.Value.IsGreaterThan(0))
            {
                currentPoint = lastPoint.Moved(0, -weld.Fill.Height.Value * Math.Tan(weld.Fill.Angle.Value * deg2Rad),
                    -weld.Fill.Height.Value);

                yield return new LineSideSegment(lastPoint, currentPoint);
                lastPoint = currentPoint;
            }
        }

        /// <summary>
        /// Plate weld: the profile is placed on the front face at X = -Length/2 and copied to the
        /// back face at +Length/2. End faces fill each half from its flank to the Y=0 plane, except
        /// on a straight side. Side surfaces join matching front and back segments, and
        /// quadrilaterals close across the last profile points and, when needed, across the root.
        /// Each flank needs at least one segment, because First and Last throw on an empty list.
        /// </summary>
        private static IEnumerable<Surface> CreateWeldShapeForPlate(Weld weld)
        {
            var normal = new Vector(0, 1, 0);
            var xzPlane = new Plane(normal, new Point(0, 0, 0));

            double frontXOffset = -0.5 * weld.Length;
            var frontLeftSegments = CreateLeftSegments(weld, frontXOffset).ToList();
            var frontRightSegments = frontLeftSegments.Select(segment => segment.Reflected(xzPlane)).ToList();

            double landOffset = weld.Offset.Value;
            // A straight side replaces the matching flank by one vertical land at ±Offset, after
            // the mirrored copy has been made.
            if (weld.Symmetry.Value == WeldSymmetry.StraightLeft)
            {
                frontLeftSegments =  CreateStraightSegment(weld, frontXOffset, -landOffset, false).ToList();
            }
            else if (weld.Symmetry.Value == WeldSymmetry.StraightRight)
            {
                frontRightSegments = CreateStraightSegment(weld, frontXOffset, landOffset, false).ToList();
            }

            var backFaceDelta = new Vector(weld.Length, 0, 0);
            var backLeftSegments = frontLeftSegments.Select(
                    segment => segment.TranslatedBy(backFaceDelta))
                .ToList();
            var backRightSegments = frontRightSegments.Select(
                    segment => segment.TranslatedBy(backFaceDelta))
                .ToList();

            if (weld.Symmetry.Value != WeldSymmetry.StraightLeft)
            {
                // CreateEndSurface projects each segment onto Y=0, giving the face between the
                // flank and the centre plane. An arc segment there needs its centre on that plane,
                // or it throws.
                foreach (var surface in frontLeftSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                {
                    yield return surface;
                }
                foreach (var surface in backLeftSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                {
                    yield return surface;
                }
            }

            if (weld.Symmetry.Value != WeldSymmetry.StraightRight)
            {
                foreach (var surface in frontRightSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                {
                    yield return surface;
                }
                foreach (var surface in backRightSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                {
                    yield return surface;
                }
            }

            // for each pair of front and back segments
            foreach (var surface in frontLeftSegments.Zip(backLeftSegments, (frontSeg, backSeg) => backSeg.CreateSideSurface(frontSeg)))
            {
                // The left side uses back.CreateSideSurface(front) and the right side
                // front.CreateSideSurface(back). The swap reverses the quadrilateral's vertex
                // order on the mirrored side, whose handedness the reflection reversed.
                yield return surface;
            }

            // for each pair of front and back segments
            foreach (var surface in frontRightSegments.Zip(backRightSegments, (frontSeg, backSeg) => frontSeg.CreateSideSurface(backSeg)))
            {
                yield return surface;
            }

            // Quadrilateral across the last profile points of both flanks, spanning from front to
            // back.
            yield return new LineSideSegment(frontLeftSegments.Last().End, frontRightSegments.Last().End)
                .CreateSideSurface(
                    new LineSideSegment(backLeftSegments.Last().End, backRightSegments.Last().End));

            // top, from left to the right, to the back to the left of the specimen
            if (weld.Root.Angle.Value.IsGreaterThan(0) || landOffset.IsGreaterThan(0))
            {
                // Strip across the root-side starts of both flanks. It is skipped when neither a
                // root angle nor an offset is positive, since a mirrored profile then starts both
                // flanks on Y=0.
                yield return
                    new LineSideSegment(frontLeftSegments.First().Start, frontRightSegments.First().Start)
                        .CreateSideSurface(new LineSideSegment(backLeftSegments.First().Start, backRightSegments.First().Start));
            }
        }

        /// <summary>
        /// Axial pipe weld: the same front/back extrusion as for the plate, but the two closing
        /// faces are cylindrical strips. ArcSideSegment takes its radius from the centre-to-Start
        /// distance. The strip across the last points follows a circle about the pipe axis at Z =
        /// OuterRadius; the root-side strip follows one about the point at Z = OuterRadius -
        /// Height.
        /// </summary>
        private static IEnumerable<Surface> CreateWeldShapeForAxialPipe(Weld weld)
        {
            var normal = new Vector(0, 1, 0);
            var xzPlane = new Plane(normal, new Point(0, 0, 0));

            double frontXOffset = -0.5 * weld.Length;
            var frontLeftSegments = CreateLeftSegments(weld, frontXOffset).ToList();
            var frontRightSegments = frontLeftSegments.Select(segment => segment.Reflected(xzPlane)).ToList();

            double landOffset = weld.Offset.Value;
            if (weld.Symmetry.Value == WeldSymmetry.StraightLeft)
            {
                frontLeftSegments = CreateStraightSegment(weld, frontXOffset, -landOffset, false).ToList();
            }
            else if (weld.Symmetry.Value == WeldSymmetry.StraightRight)
            {
                frontRightSegments = CreateStraightSegment(weld, frontXOffset, landOffset, false).ToList();
            }

            var backFaceDelta = new Vector(weld.Length, 0, 0);
            var backLeftSegments = frontLeftSegments.Select(
                    segment => segment.TranslatedBy(backFaceDelta))
                .ToList();
            var backRightSegments = frontRightSegments.Select(
                    segment => segment.TranslatedBy(backFaceDelta))
                .ToList();

            if (weld.Symmetry.Value != WeldSymmetry.StraightLeft)
            {
                foreach (var surface in frontLeftSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                {
                    yield return surface;
                }

                foreach (var surface in backLeftSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                {
                    yield return surface;
                }
            }

            if (weld.Symmetry.Value != WeldSymmetry.StraightRight)
            {
                foreach (var surface in frontRightSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                {
                    yield return surface;
                }

                foreach (var surface in backRightSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                {
                    yield return surface;
                }
            }

            foreach (var surface in frontLeftSegments.Zip(backLeftSegments, (frontSeg, backSeg) => backSeg.CreateSideSurface(frontSeg)))
            {
                yield return surface;
            }

            foreach (var surface in frontRightSegments.Zip(backRightSegments, (frontSeg, backSeg) => frontSeg.CreateSideSurface(backSeg)))
            {
                yield return surface;
            }

            // The back arc is the front arc shifted by Length, so CreateSideSurface's equal-radius
            // and equal-angle check passes.
            yield return
                new ArcSideSegment(new Point(frontXOffset, 0, weld.OuterRadius), frontLeftSegments.Last().End, frontRightSegments.Last().End)
                    .CreateSideSurface(
                        new ArcSideSegment(new Point(frontXOffset + weld.Length, 0, weld.OuterRadius), backLeftSegments.Last().End, backRightSegments.Last().End));

            if (weld.Root.Angle.Value.IsGreaterThan(0) || landOffset.IsGreaterThan(0))
            {
                yield return
                   new ArcSideSegment(new Point(frontXOffset, 0, weld.OuterRadius - weld.Height.Value), frontLeftSegments.First().Start, frontRightSegments.First().Start)
                       .CreateSideSurface(new ArcSideSegment(new Point(frontXOffset + weld.Length, 0, weld.OuterRadius - weld.Height.Value), backLeftSegments.First().Start, backRightSegments.First().Start));
            }
        }

        /// <summary>
        /// Circumferential weld: the profile at X=0 is revolved about an axis along (0,-1,0)
        /// through (0,0,OuterRadius). Lines parallel to the axis become cylinders, lines
        /// perpendicular to it become rings, other lines become truncated cones, and arcs become
        /// truncated tori. With an opening below 360 degrees, each surface is limited to 180 ±
        /// opening/2 about (0,0,1). The cut ends are then closed by the profile rotated to
        /// ±opening/2.
        /// </summary>
        private static IEnumerable<Surface> CreateWeldShapeForCircumferentialPipe(Weld weld)
        {
            var normal = new Vector(0, 1, 0);
            var xzPlane = new Plane(normal, new Point(0, 0, 0));

            var leftSegments = CreateLeftSegments(weld, 0).ToList();
            var rightSegments = leftSegments.Select(segment => segment.Reflected(xzPlane)).ToList();

            double landOffset = weld.Offset.Value;
            if (weld.Symmetry.Value == WeldSymmetry.StraightLeft)
            {
                leftSegments = CreateStraightSegment(weld, 0, -landOffset, false).ToList();
            }
            else if (weld.Symmetry.Value == WeldSymmetry.StraightRight)
            {
                rightSegments = CreateStraightSegment(weld, 0, landOffset, false).ToList();
            }

            // An OpeningAngle of 360 or more means a full ring, represented by a null opening.
            var opening = weld.OpeningAngle.IsGreaterThanOrEqual(360) ? null : new AngularOpening
            {
                AngleInDegrees = weld.OpeningAngle,
                RadialDirection = new Vector(0, 0, 1)
            };

            var pipeCenter = new Point(0, 0, weld.OuterRadius);
            var pipeDirection = new Vector(0, -1, 0);

            foreach (var surface in leftSegments.Select(segment => segment.CreateSideSurfaceForPipe(pipeCenter, pipeDirection, opening)))
            {
                yield return surface;
            }
            foreach (var surface in rightSegments.Select(segment => segment.CreateSideSurfaceForPipe(pipeCenter, pipeDirection, opening)))
            {
                yield return surface;
            }

            yield return new LineSideSegment(leftSegments.Last().End, rightSegments.Last().End)
                .CreateSideSurfaceForPipe(pipeCenter, pipeDirection, opening);
            // top, from left to the right, to the back to the left of the specimen
            if (weld.Root.Angle.Value.IsGreaterThan(0) || landOffset.IsGreaterThan(0))
            {
                yield return new LineSideSegment(leftSegments.First().Start, rightSegments.First().Start)
                    .CreateSideSurfaceForPipe(pipeCenter, pipeDirection, opening);
            }

            if (opening != null)
            {
                // Faces built from leftSegments are skipped for a straight-left weld, and those
                // from rightSegments for a straight-right weld, as with the plate end faces.
                if (weld.Symmetry.Value != WeldSymmetry.StraightLeft)
                {
                    // Rotating the profile by +opening/2 and -opening/2 about the pipe axis places
                    // it at the two cut ends; each face is then made by projecting onto Y=0.
                    var frontRightFaceSegments =
                        leftSegments.Select(segment => segment.Rotated(pipeCenter, 0.5 * opening.AngleInDegrees, pipeDirection)).ToList();
                    var backRightFaceSegments =
                        leftSegments.Select(segment => segment.Rotated(pipeCenter, -0.5 * opening.AngleInDegrees, pipeDirection)).ToList();
                    foreach (var surface in frontRightFaceSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                    {
                        yield return surface;
                    }

                    foreach (var surface in backRightFaceSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                    {
                        yield return surface;
                    }
                }

                if (weld.Symmetry.Value != WeldSymmetry.StraightRight)
                {
                    var frontLeftFaceSegments =
                        rightSegments.Select(segment => segment.Rotated(pipeCenter, 0.5 * opening.AngleInDegrees, pipeDirection)).ToList();
                    var backLeftFaceSegments =
                        rightSegments.Select(segment => segment.Rotated(pipeCenter, -0.5 * opening.AngleInDegrees, pipeDirection)).ToList();
                    foreach (var surface in frontLeftFaceSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                    {
                        yield return surface;
                    }

                    foreach (var surface in backLeftFaceSegments.Select(segment => segment.CreateEndSurface(xzPlane)))
                    {
                        yield return surface;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a polygon through the points in the given order, or null when any two points are
        /// approximately equal. This drops degenerate faces, for instance a segment whose end
        /// touches the projection plane.
        /// </summary>
        private static Surface CreateRectangle(params Point[] points)
        {
            for (int i = 0; i < points.Length - 1; i++)
            {
                for (int j = i + 1; j < points.Length; j++)
                {
                    if (points[i].IsApproximatelyEqualTo(points[j]))
                    {
                        return null;
                    }
                }
            }
            return new Polygon(points);
        }

        /// <summary>
        /// Angular limits for open pipes and welds, centred on 180 degrees and measured from
        /// RadialDirection. For example, 90 gives 135 to 225.
        /// </summary>
        private class AngularOpening
        {
            public double AngleInDegrees;
            public Vector RadialDirection;

            public Angle FirstAngle => Angle.FromDegrees(180.0 - 0.5 * AngleInDegrees);
            public Angle LastAngle => Angle.FromDegrees(180.0 + 0.5 * AngleInDegrees);
        }

        /// <summary>
        /// One line or arc piece of the 2D weld profile. It can be moved, rotated, mirrored and
        /// clipped to pipe walls, and it can become a surface by extrusion or by revolution about a
        /// pipe axis.
        /// </summary>
        private interface ISideSegment
        {
            Point Start { get; }

            Point End { get; }

            ISideSegment TranslatedBy(Vector delta);

            ISideSegment Rotated(Point center, double angleInDegrees, Vector rotationAxis);

            ISideSegment Reflected(Plane mirror);

            Surface CreateEndSurface(Plane middle);

            Surface CreateSideSurface(ISideSegment otherEnd);

            Surface CreateSideSurfaceForPipe(Point pipeCenter, Vector normal, AngularOpening opening = null);

            ISegment ToGeometrySegment(bool reversed);

            ISideSegment PrependToReach(ArcSegment circle);
            ISideSegment TruncatedAtIntersection(ArcSegment circle, out bool intersected);
        }

        private class LineSideSegment : ISideSegment
        {
            public Point Start { get; }
            
            public Point End { get; }

            public LineSideSegment(Point start, Point end)
            {
                Start = start;
                End = end;
            }

            public ISideSegment TranslatedBy(Vector delta)
            {
                return new LineSideSegment(Start + delta, End + delta);
            }

            public ISideSegment Rotated(Point center, double angleInDegrees, Vector rotationAxis)
            {
                return new LineSideSegment(Start.Rotated(center, angleInDegrees, rotationAxis), End.Rotated(center, angleInDegrees, rotationAxis));
            }

            public ISideSegment Reflected(Plane mirror)
            {
                return new LineSideSegment(Start.Reflected(mirror), End.Reflected(mirror));
            }

            /// <summary>
            /// Quadrilateral through Start, End and their projections onto middle. A zero-length
            /// segment gives null.
            /// </summary>
            public Surface CreateEndSurface(Plane middle)
            {
                if (Start.IsApproximatelyEqualTo(End))
                {
                    return null;
                }

                return CreateRectangle(Start, End, End.Projected(middle), Start.Projected(middle));
            }

            /// <summary>
            /// The other end must be a LineSideSegment, otherwise ArgumentException is thrown. The
            /// corners run Start, End, other End, other Start, so the quadrilateral does not cross
            /// itself.
            /// </summary>
            public Surface CreateSideSurface(ISideSegment otherEnd)
            {
                if (Start.IsApproximatelyEqualTo(End))
                {
                    return null;
                }

                if (!(otherEnd is LineSideSegment otherLine))
                {
                    throw new ArgumentException("Expected " + typeof(LineSideSegment).Name + " but get " + otherEnd.GetType().Name);
                }

                return CreateRectangle(Start, End, otherLine.End, otherLine.Start);
            }

            /// <summary>
            /// Revolves the line about the axis through pipeCenter along normal. A zero-length line
            /// gives null.
            /// </summary>
            public Surface CreateSideSurfaceForPipe(Point pipeCenter, Vector normal, AngularOpening opening = null)
            {
                if (Start.IsApproximatelyEqualTo(End))
                {
                    return null;
                }

                var v = End - Start;
                // Parallel to the axis: a cylinder whose axis point is pipeCenter projected into
                // the plane through the segment's midpoint. Its radius is the distance to that
                // midpoint, and its length is the segment length.
                if (normal.IsParallelTo(v))
                {
                    var center = Start + 0.5 * v;
                    var cylinderCenter = pipeCenter.Projected(new Plane(normal, center));
                    return opening == null
                        ? new CylindricalSurface(cylinderCenter, cylinderCenter.DistanceTo(center), Start.DistanceTo(End), normal)
                        : new CylindricalArcSurface(cylinderCenter, cylinderCenter.DistanceTo(center), Start.DistanceTo(End), normal,
                            opening.RadialDirection, opening.FirstAngle, opening.LastAngle);
                }

                // Perpendicular to the axis: a ring in the plane through Start, with the distances
                // of Start and End from the axis as radii. With an opening it is cut by
                // intersecting it with a disk sector of the larger radius.
                if (normal.IsOrthogonalTo(v))
                {
                    var center = pipeCenter.Projected(new Plane(normal, Start));
                    var s = center.DistanceTo(Start);
                    var e = center.DistanceTo(End);
                    double min = Math.Min(s, e);
                    double max = Math.Max(s, e);
                    var disk = new Ring(center, min, max, normal);
                    if (opening == null)
                    {
                        return disk;
                    }
                    
                    var arcSector = new DiskSector(center, max, normal, opening.RadialDirection, opening.FirstAngle, opening.LastAngle);
                    return ComplexFlatSurface.CreateIntersectionOfFlatSurfaces(disk, arcSector);
                }

                // General case, a truncated cone. n × (n × v) lies in the plane of the axis and
                // the segment, perpendicular to the axis, so the plane with that normal through
                // pipeCenter contains the axis. A profile line in a plane through the axis, as
                // these profiles are, meets that plane on the axis; this gives the apex. The
                // projections of Start and End are their feet on the axis: their distances give
                // the two radii, and the distance between the feet gives the cone height.
                var intersectionPlane = new Plane((normal).CrossProductWith(normal.CrossProductWith(End - Start)), pipeCenter);

                var apex = new Line(Start, End).Intersected(intersectionPlane);
                var xS = Start.Projected(intersectionPlane);
                var xE = End.Projected(intersectionPlane);
                var s2 = xS.DistanceTo(Start);
                var e2 = xE.DistanceTo(End);
                var min2 = Math.Min(s2, e2);
                var max2 = Math.Max(s2, e2);
                if (opening != null)
                {
                    return new TruncatedConicalSurface(apex, max2, min2, xS.DistanceTo(xE), apex - xE, opening.RadialDirection, opening.FirstAngle, opening.LastAngle);
                }
                return new TruncatedConicalSurface(apex, max2, min2, xS.DistanceTo(xE), apex - xE);
            }

            public ISegment ToGeometrySegment(bool reversed)
            {
                return reversed ? new LineSegment(End, Start) : new LineSegment(Start, End);
            }

            /// <summary>
            /// Extends the line backward past Start by 1000 units and takes the circle hit nearest
            /// End as the new Start. If the circle is not hit within that reach, the segment is
            /// returned unchanged.
            /// </summary>
            public ISideSegment PrependToReach(ArcSegment circle)
            {
                var point = End + 1000 * (Start - End).Normalized;
                var intersection = circle.CalculateIntersection(new LineSegment(point, End));
                if (intersection.IntersectionPoints.Count > 0)
                {
                    return new LineSideSegment(intersection.IntersectionPoints.OrderBy(p => p.DistanceTo(End)).First(), End);
                }

                return this;
            }

            /// <summary>
            /// Cuts the segment at the first intersection point returned by the library, keeping
            /// Start.
            /// </summary>
            public ISideSegment TruncatedAtIntersection(ArcSegment circle, out bool intersected)
            {
                var intersection = circle.CalculateIntersection(ToGeometrySegment(false));
                if (intersection.IntersectionPoints.Count > 0)
                {
                    intersected = true;
                    return new LineSideSegment(Start, intersection.IntersectionPoints.First());
                }

                intersected = false;
                return this;
            }
        }

        /// <summary>
        /// An arc in the profile. Center, Start and End fix its plane through the cross product of
        /// the two radial vectors, so the three points must not be collinear.
        /// </summary>
        private class ArcSideSegment : ISideSegment
        {
            private Point Center { get; }

            public Point Start { get; }
            
            public Point End { get; }

            /// <summary>
            /// The radius uses Start only, so End is taken to lie at the same distance from Center.
            /// </summary>
            private double Radius => Center.DistanceTo(Start);

            private Angle ArcAngle => (Start - Center).AngleBetween(End - Center);

            public ArcSideSegment(Point center, Point start, Point end)
            {
                Center = center;
                Start = start;
                End = end;
            }

            public ISideSegment TranslatedBy(Vector delta)
            {
                return new ArcSideSegment(Center + delta, Start + delta, End + delta);
            }

            public ISideSegment Rotated(Point center, double angleInDegrees, Vector rotationAxis)
            {
                // The arc's own Center is rotated together with its end points.
                return new ArcSideSegment(Center.Rotated(center, angleInDegrees, rotationAxis), Start.Rotated(center, angleInDegrees, rotationAxis), End.Rotated(center, angleInDegrees, rotationAxis));
            }

            public ISideSegment Reflected(Plane mirror)
            {
                return new ArcSideSegment(Center.Reflected(mirror), Start.Reflected(mirror), End.Reflected(mirror));
            }
            /// <summary>
            /// Disk sector starting from Start's direction and spanning ArcAngle. Center must lie
            /// on middle, otherwise NotSupportedException is thrown.
            /// </summary>
            public Surface CreateEndSurface(Plane middle)
            {
                if (Start.IsApproximatelyEqualTo(End))
                {
                    return null;
                }

                if (!middle.Contains(Center))
                {
                    throw new NotSupportedException("Arc's center must be on projecting plane");
                }

                var r1 = Start - Center;
                var r2 = End - Center;
                var normal = r1.CrossProductWith(r2);
                return new DiskSector(Center, Radius, normal, r1, Angle.FromDegrees(0), ArcAngle);
            }

            /// <summary>
            /// Needs an ArcSideSegment of equal radius and arc angle at the other end, otherwise
            /// ArgumentException is thrown. The result is a cylindrical strip centred midway
            /// between both centres, as long as the distance between them.
            /// </summary>
            public Surface CreateSideSurface(ISideSegment otherEnd)
            {
                if (Start.IsApproximatelyEqualTo(End))
                {
                    return null;
                }

                var otherArc = otherEnd as ArcSideSegment;
                if (otherArc == null)
                {
                    throw new ArgumentException("Expected " + typeof(ArcSideSegment).Name + " but get " + otherEnd.GetType().Name);
                }

                if (!Radius.AreApproximatelyEqual(otherArc.Radius) || !ArcAngle.Degrees.AreApproximatelyEqual(otherArc.ArcAngle.Degrees))
                {
                    throw new ArgumentException("Arc with same parameters is expected");
                }

                var r1 = Start - Center;
                var r2 = End - Center;
                var normal = r1.CrossProductWith(r2);
                return new CylindricalArcSurface(Center.MidPointTo(otherArc.Center), Radius, Center.DistanceTo(otherArc.Center), normal, r1, Angle.FromDegrees(0), ArcAngle);
            }

            /// <summary>
            /// Revolving an arc gives a truncated torus. Its major radius is the distance from
            /// pipeCenter to Center and its minor radius is the arc radius. f1 and f2 are the
            /// angles of the arc ends from the direction toward the pipe centre. The sweep uses the
            /// opening's angles, or 0 to 360 without one. Center must lie in the plane through
            /// pipeCenter normal to the axis.
            /// </summary>
            public Surface CreateSideSurfaceForPipe(Point pipeCenter, Vector normal, AngularOpening opening = null)
            {
                if (Start.IsApproximatelyEqualTo(End))
                {
                    return null;
                }
                if (!new Plane(normal, pipeCenter).Contains(Center))
                {
                    throw new NotSupportedException("Arc's center must be on projecting plane");
                }

                var a1 = Start - Center;
                var a2 = End - Center;
                var pipeCenterRadius = pipeCenter.DistanceTo(Center);
                var pipeToCenter = pipeCenter - Center;
                var f1 = pipeToCenter.AngleBetween(a1);
                var f2 = pipeToCenter.AngleBetween(a2);
                var firstAngle = opening?.FirstAngle ?? Angle.FromDegrees(0);
                var lastAngle = opening?.LastAngle ?? Angle.FromDegrees(360);
                return new TruncatedTorus(pipeCenter, pipeCenterRadius, Radius, normal, pipeToCenter, firstAngle,
                    lastAngle, f1, f2);
            }

            /// <summary>
            /// Reversing swaps the radial vectors, which flips the normal, so the arc from 0 to
            /// ArcAngle then runs from End to Start.
            /// </summary>
            public ISegment ToGeometrySegment(bool reversed)
            {
                var first = Start - Center;
                var second = End - Center;
                if (reversed)
                {
                    var tmp = first;
                    first = second;
                    second = tmp;
                }

                return new ArcSegment(Center, Radius, first.CrossProductWith(second), first, Angle.FromDegrees(0), ArcAngle);
            }

            /// <summary>
            /// Arcs are returned as they are and are never extended toward a wall.
            /// </summary>
            public ISideSegment PrependToReach(ArcSegment circle)
            {
                return this;
            }

            /// <summary>
            /// Keeps Center and Start and ends the arc at the first intersection point returned.
            /// </summary>
            public ISideSegment TruncatedAtIntersection(ArcSegment circle, out bool intersected)
            {
                var intersection = circle.CalculateIntersection(ToGeometrySegment(false));
                if (intersection.IntersectionPoints.Count > 0)
                {
                    intersected = true;
                    return new ArcSideSegment(Center, Start, intersection.IntersectionPoints.First());
                }

                intersected = false;
                return this;
            }
        }

        /// <summary>
        /// Converts degrees to radians for the library rotation.
        /// </summary>
        private static Vector Rotated(this Vector v, double angleInDegrees, Vector rotationAxis)
        {
            double angleInRadians = AngleConversion.ConvertDegreesToRadians(angleInDegrees);
            return v.RotateVectorAroundArbitraryAxis(angleInRadians, rotationAxis);
        }

        private static Point Moved(this Point p, double dx, double dy, double dz)
        {
            return new Point(p.X + dx, p.Y + dy, p.Z + dz);
        }

        /// <summary>
        /// The axis is normalised, so distance is a length, whatever the axis vector's magnitude.
        /// </summary>
        private static Point MovedAlongAxis(this Point p, Vector axis, double distance)
        {
            return p + distance * axis.Normalized;
        }

        private static Point MovedAlongZ(this Point p, double dz)
        {
            return new Point(p.X, p.Y, p.Z + dz);
        }

        private static Point MidPointTo(this Point p1, Point p2)
        {
            return new Point(0.5 * (p1.X + p2.X), 0.5 * (p1.Y + p2.Y), 0.5 * (p1.Z + p2.Z));
        }

        private static double DistanceTo(this Point p1, Point p2)
        {
            return p1.CalculateDistance(p2);
        }

        /// <summary>
        /// Rotates about an axis through center: the offset from center is rotated and then added
        /// back to center.
        /// </summary>
        private static Point Rotated(this Point p, Point center, double angleInDegrees, Vector rotationAxis)
        {
            return center + (p - center).Rotated(angleInDegrees, rotationAxis);
        }

        /// <summary>
        /// Orthogonal projection: the line through p along the plane normal always meets the plane.
        /// </summary>
        private static Point Projected(this Point p, Plane screen)
        {
            return screen.CalculateIntersection(new Line(p, screen.Normal)).IntersectionPoints.First();
        }

        /// <summary>
        /// Mirror image: p is moved twice the way to its foot point on the plane.
        /// </summary>
        private static Point Reflected(this Point p, Plane mirror)
        {
            var pp = p.Projected(mirror);
            return p + 2 * (pp - p);
        }

        /// <summary>
        /// Returns the first intersection of line and plane. A line parallel to the plane gives no
        /// points, and First then throws.
        /// </summary>
        private static Point Intersected(this Line line, Plane plane)
        {
            return plane.CalculateIntersection(line).IntersectionPoints.First();
        }
    }
}
