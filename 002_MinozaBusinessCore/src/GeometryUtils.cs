/*
 * Builds 3D solids and contours for a wedge and for pipe shapes, and provides unit-conversion and
 * specimen-dimension helpers. The wedge builders call TryComputeSidePointsForWedge to get five
 * corners of the side face at Y = -Width/2. On pipe paths, ExtendBottomPointsAndRotate then bends
 * those corners in place on the shared WedgeSidePoints object and returns the half arc angle. The
 * corners are copied +Width along Y to form the opposite face, and faces or segments are assembled
 * from both sets. Sizes that are approximately zero yield the private empty solid or contour
 * types. CreateWedgeTransformationMatrix places the wedge on a plate or around a pipe from scan
 * and index offsets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseUtil.Net;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore
{
  public static class GeometryUtils
  {
    /// <summary>
    /// Floor that replaces zero or negative D and C offsets, so the side polygon keeps a small
    /// nonzero edge instead of collapsing onto a corner.
    /// </summary>
    private const double MinimumWedgeSegmentLength = 1e-3;

    /// <summary>
    /// Angle and RoofAngle are in degrees, since both go through ConvertDegreesToRadians. In the
    /// built geometry Length runs along -X, Width along Y centred on zero, and Height along -Z,
    /// with the contact face at Z = 0.
    /// </summary>
    public struct WedgeMeasure
    {
      public double Angle;
      public double Width;
      public double Height;
      public double Length;
      public double PocketDepth;
      public WedgePartType WedgePart;
      public double Radius;
      public bool IsDual;
      public double RoofAngle;
      public bool CenteredAtZero;
	  
	  /// <summary>
	  /// Writes fields in a fixed order into the stream that feeds a hash. Reordering or adding
	  /// writes changes every resulting hash, so it would no longer match hashes computed before
	  /// the change.
	  /// </summary>
	  public void ComputeHash(StreamWriter hasher)
	  {
		hasher.Write(Angle);
		hasher.Write(Width);
		hasher.Write(Height);
		hasher.Write(Length);
		hasher.Write(PocketDepth);
		hasher.Write(WedgePart);
		hasher.Write(Radius);
		hasher.Write(IsDual);
		hasher.Write(RoofAngle);
	  }
    }

    /// <summary>
    /// Primary becomes X, Secondary Y and negated Tertiary Z of the reference point a that
    /// TryComputeSidePointsForWedge uses to place D and E.
    /// </summary>
    public struct WedgeOffsets
    {
      public double Primary;
      public double Secondary;
      public double Tertiary;
	  
	  /// <summary>
	  /// Same fixed-order hashing as WedgeMeasure.ComputeHash; the order of the three writes is
	  /// part of the hash.
	  /// </summary>
	  public void ComputeHash(StreamWriter hasher)
	  {
		hasher.Write(Primary);
		hasher.Write(Secondary);
		hasher.Write(Tertiary);
	  }
    }

    /// <summary>
    /// OuterRadius sets the chord and sagitta radius. A PartRadius that is not approximately zero
    /// replaces it in the outside-diameter rotation paths and adds a Length/2 shift.
    /// IsAlongPrimaryAxis, with CenteredAtZero false, makes the chord run along Length instead of
    /// Width.
    /// </summary>
    public struct PipeCurvature
    {
      public double OuterRadius;
      public bool IsAlongPrimaryAxis;
      public double PartRadius;
	  
	  /// <summary>
	  /// Same fixed-order hashing as the other measure structs.
	  /// </summary>
	  public void ComputeHash(StreamWriter hasher)
	  {
		hasher.Write(OuterRadius);
		hasher.Write(IsAlongPrimaryAxis);
		hasher.Write(PartRadius);
	  }
    }

    /// <summary>
    /// A mutable class, not a struct, so ExtendBottomPointsAndRotate and the contour builders move
    /// the caller's corners in place without returning them.
    /// </summary>
    private class WedgeSidePoints
    {
      public Point A;
      public Point B;
      public Point C;
      public Point D;
      public Point E;

      /// <summary>
      /// Shifts all five corners by one vector, so the face keeps its shape.
      /// </summary>
      public void Translate(double dx, double dy, double dz)
      {
        A = A.Translated(dx, dy, dz);
        B = B.Translated(dx, dy, dz);
        C = C.Translated(dx, dy, dz);
        D = D.Translated(dx, dy, dz);
        E = E.Translated(dx, dy, dz);
      }

      /// <summary>
      /// Rotates all five corners by the same angle about the same axis line, a rigid motion of the
      /// whole face.
      /// </summary>
      public void RotateAround(Point center, Vector axis, double angleInRad)
      {
        A = A.RotatedAround(center, axis, angleInRad);
        B = B.RotatedAround(center, axis, angleInRad);
        C = C.RotatedAround(center, axis, angleInRad);
        D = D.RotatedAround(center, axis, angleInRad);
        E = E.RotatedAround(center, axis, angleInRad);
      }
    }

    /// <summary>
    /// Ridge points of a roofed wedge: X at the front end (X = 0) and Y at the back end (X =
    /// -Length), both at Z = -roofThickness.
    /// </summary>
    private class WedgeMiddlePoints
    {
      public Point X;
      public Point Y;
    }

    private static void ComputeMiddlePointsForWedge(WedgeMeasure measure, out WedgeMiddlePoints wedgeMiddlePoint)
    {
      // Example: RoofAngle 10°, Width 20 and Height 10 give 0.1763 * 10 + 10 ≈ 11.76, so the ridge
      // sits about 1.76 above the top edge.
      double roofThickness = Math.Tan(AngleConversion.ConvertDegreesToRadians(measure.RoofAngle)) * measure.Width / 2 + measure.Height;
      wedgeMiddlePoint = new WedgeMiddlePoints()
      {
        X = new Point(0, 0, -roofThickness),
        Y = new Point(-measure.Length, 0, -roofThickness),
      };
    }

    /// <summary>
    /// Builds the five corners of one wedge side face in the XZ plane at Y = distanceInY. A and B
    /// lie on the contact face (Z = 0), E and D on the top face (Z = -Height), and C closes the
    /// back end. For the Roof part on a plate (no curvature), the contact face is flat and there
    /// is no sagitta. The method currently always returns true.
    /// </summary>
    private static bool TryComputeSidePointsForWedge(double distanceInY, WedgeMeasure measure,
      WedgeOffsets offsets, out WedgeSidePoints wedgeSidePoints, PipeCurvature? curvature = null)
    {
      var angleInRad = AngleConversion.ConvertDegreesToRadians(measure.Angle);
      var roofAngleInRad = AngleConversion.ConvertDegreesToRadians(measure.RoofAngle);
      // A zero wedge angle would make slope zero and divide D's formula by it, so that case builds
      // a box-shaped face instead.
      if (Comparison.AreApproximatelyEqual(angleInRad, 0))
      {
        CreateCuboid(distanceInY, measure, out wedgeSidePoints);
        return true;
      }

      var slope = Math.Tan(angleInRad);
      // The PocketDepth drop along -Z, tilted by the wedge angle about Y. Added to the offset
      // point it gives the reference point a that D and E are measured from.
      var extension = new Vector(0, 0, -measure.PocketDepth).RotateVectorAroundYAxis(angleInRad);
      var a = new Point(offsets.Primary, offsets.Secondary, -offsets.Tertiary) + extension;
      var b = 0.5 * measure.Width * Math.Tan(roofAngleInRad);
      var side = measure.Length * Math.Tan(angleInRad);
      var roofThickness = measure.Height + b;
      // Example: Angle 30°, Height 10, Length 40, no roof, PocketDepth 0, offsets Primary 35,
      // Secondary 0, Tertiary 10. Then a = (35, 0, -10), slope ≈ 0.577, d = 35 - 0/0.577 = 35, and
      // below e = 10 - 5 * 0.577 ≈ 7.11.
      var d = Math.Abs(a.X) - (measure.Height - Math.Abs(a.Z)) / slope; // D point
      var e = 0d; // E point
      if (Comparison.AreApproximatelyEqual(roofAngleInRad, 0))
      {
        e = Math.Abs(a.Z) - (measure.Length - Math.Abs(a.X)) * slope;
      }
      else
      {
        // With a roof, b cancels out (roofThickness - b = Height), so e = Height - Length *
        // tan(Angle), and D is pulled to the floor so the top edge barely leaves E.
        e = roofThickness - side - b;
        d = MinimumWedgeSegmentLength;
      }

      // A zero or negative d is raised to the floor, so D always ends at least 0.001 behind E
      // along -X.
      if (Comparison.IsSmallerThanOrEqual(d, 0))
      {
        d = MinimumWedgeSegmentLength;
      }

      var extr = 0d;
      // For a circumferential outside-diameter part, extr is minus the sagitta of a Width chord.
      // Example: Width 20, OuterRadius 50 give asin(0.2) ≈ 0.2014 and 50 - 50 * cos(0.2014) ≈
      // 1.01, so extr ≈ -1.01. CreateWedgeGeometryOnPipe falls back to the plate builder before
      // this when Width exceeds the diameter.
      if (measure.WedgePart == WedgePartType.CircumferentialOutsideDiameter && curvature.HasValue)
      {
        var radians = Math.Asin(.5 * measure.Width / curvature.Value.OuterRadius);
        extr = -(curvature.Value.OuterRadius - Math.Cos(radians) * curvature.Value.OuterRadius);
      }

      // Only e at or below extr is raised to the floor. A value between extr and zero is kept,
      // which puts C slightly on the +Z side of the contact face.
      if (Comparison.IsSmallerThanOrEqual(e, extr))
      {
        e = MinimumWedgeSegmentLength;
      }

      wedgeSidePoints = new WedgeSidePoints()
      {
        A = new Point(0, distanceInY, 0),
        B = new Point(-measure.Length, distanceInY, 0),
        C = new Point(-measure.Length, distanceInY, -e),
        D = new Point(-d, distanceInY, -measure.Height),
        E = new Point(0, distanceInY, -measure.Height),
      };
      return true;
    }

    /// <summary>
    /// C and D coincide at the back top corner, and callers detect this with IsApproximatelyEqualTo
    /// to drop the zero-length edge. CenteredAtZero shifts X by Length/2, e.g. Length 40 spans
    /// -20..20 instead of -40..0.
    /// </summary>
    private static void CreateCuboid(double distanceInY, WedgeMeasure measure, out WedgeSidePoints wedgeSidePoints)
    {
      var carry = 0.0;
      if (measure.CenteredAtZero)
      {
        carry = measure.Length / 2;
      }

      wedgeSidePoints = new WedgeSidePoints()
      {
        A = new Point(0 + carry, distanceInY, 0),
        B = new Point(-measure.Length + carry, distanceInY, 0),
        C = new Point(-measure.Length + carry, distanceInY, -measure.Height),
        D = new Point(-measure.Length + carry, distanceInY, -measure.Height),
        E = new Point(0 + carry, distanceInY, -measure.Height),
      };
    }

    /// <summary>
    /// A missing curvature means a flat plate; otherwise the pipe builder runs, and it can still
    /// fall back to the plate builder.
    /// </summary>
    public static ISolid CreateWedgeGeometry(WedgeMeasure measure, WedgeOffsets offsets, PipeCurvature? curvature)
    {
      if (!curvature.HasValue)
      {
        return CreateWedgeGeometryOnPlate(measure, offsets);
      }

      return CreateWedgeGeometryOnPipe(measure, offsets, curvature.Value);
    }

    public static ISolid CreateWedgeGeometryOnPlate(WedgeMeasure measure, WedgeOffsets offsets)
    {
      // Any dimension approximately zero gives the empty solid instead of a flat or degenerate
      // body.
      if (Comparison.AreApproximatelyEqual(measure.Width, 0) ||
        Comparison.AreApproximatelyEqual(measure.Length, 0) ||
        Comparison.AreApproximatelyEqual(measure.Height, 0))
      {
        return CreateEmptySolid();
      }

      var halfLength = 0.5 * measure.Length;
      var halfHeight = 0.5 * measure.Height;
      var angleInRad = AngleConversion.ConvertDegreesToRadians(measure.Angle);
      // The plain box applies only when both the wedge angle and the roof angle are zero; the
      // prism is centred at (Length/2, 0, -Height/2). A roof angle with a zero wedge angle still
      // goes through the side points, which then come back as a cuboid.
      if (Comparison.AreApproximatelyEqual(angleInRad, 0) && Comparison.AreApproximatelyEqual(AngleConversion.ConvertDegreesToRadians(measure.RoofAngle), 0))
      {
        return RectangularPrism.CreateAxisAlignedPrism(new Point(halfLength, 0, -halfHeight),
          measure.Length, measure.Width, measure.Height);
      }

      if (!TryComputeSidePointsForWedge(-0.5 * measure.Width, measure, offsets, out var sidePoint1))
      {
        return CreateEmptySolid();
      }

      // The opposite side face is the first one shifted by +Width, so the wedge spans Y = -Width/2
      // to +Width/2.
      var wedgeALength = new Vector(0.0, measure.Width, 0.0);
      var a1 = sidePoint1.A;
      var b1 = sidePoint1.B;
      var c1 = sidePoint1.C;
      var d1 = sidePoint1.D;
      var e1 = sidePoint1.E;

      var a2 = a1 + wedgeALength;
      var b2 = b1 + wedgeALength;
      var c2 = c1 + wedgeALength;
      var d2 = d1 + wedgeALength;
      var e2 = e1 + wedgeALength;
      // Coincident C and D (the box case) give four-corner side faces and no D–C face. The second
      // side lists its corners in reverse so the two faces wind oppositely.
      if (c1.IsApproximatelyEqualTo(d1))
      {
        return new CustomSolid(new Surface[]
          {
            new Polygon(new[] { a1, b1, c1, e1 }),
            new Polygon(new[] { a2, e2, c2, b2 }),
            new Rectangle(new[] { b1, b2, c2, c1 }),
            new Rectangle(new[] { a1, e1, e2, a2 }),
            new Rectangle(new[] { a1, a2, b2, b1 }),
            new Rectangle(new[] { e1, d1, d2, e2 }),
          });
      }
      else
      {
        // General case with seven faces: two five-corner sides, back end B–C, front end A–E,
        // contact face A–B, top E–D and the slanted face D–C.
        return new CustomSolid(new Surface[]
          {
            new Polygon(new[] { a1, b1, c1, d1, e1 }),
            new Polygon(new[] { a2, e2, d2, c2, b2 }),
            new Rectangle(new[] { b1, b2, c2, c1 }),
            new Rectangle(new[] { a1, e1, e2, a2 }),
            new Rectangle(new[] { a1, a2, b2, b1 }),
            new Rectangle(new[] { e1, d1, d2, e2 }),
            new Rectangle(new[] { d1, c1, c2, d2 }),
          });
      }
    }

    public static ISolid CreateWedgeGeometryOnPipe(WedgeMeasure measure, WedgeOffsets offsets, PipeCurvature curvature)
    {
      // Same degeneracy guard as the plate builder, applied before any chord or arc math.
      if (Comparison.AreApproximatelyEqual(measure.Width, 0) ||
        Comparison.AreApproximatelyEqual(measure.Length, 0) ||
        Comparison.AreApproximatelyEqual(measure.Height, 0))
      {
        return CreateEmptySolid();
      }

      // && binds before ||, so each line is a separate case. The plate builder is used when the
      // relevant chord exceeds the pipe diameter, where no arc fits, or for a dual flat wedge.
      // Example: OuterRadius 10 and Length 25 along the primary axis fall back to the plate.
      if (curvature.IsAlongPrimaryAxis && measure.Length > curvature.OuterRadius * 2 ||
          !curvature.IsAlongPrimaryAxis && measure.Width > curvature.OuterRadius * 2 && measure.WedgePart == WedgePartType.Flat ||
          measure.WedgePart == WedgePartType.CircumferentialOutsideDiameter && measure.Width > curvature.OuterRadius * 2 ||
          measure.WedgePart == WedgePartType.AxialOutsideDiameter && measure.Length > curvature.OuterRadius * 2 ||
          measure.IsDual && measure.WedgePart == WedgePartType.Flat)
      {
        return CreateWedgeGeometryOnPlate(measure, offsets);
      }

      var halfWidth = 0.5 * measure.Width;
      if (!TryComputeSidePointsForWedge(-halfWidth, measure, offsets, out var sidePoint1, curvature))
      {
        return CreateEmptySolid();
      }

      // Lifts A and B by the sagitta and may shift or rotate all corners. The returned half angle
      // sizes the curved contact surface added at the end.
      var heightExtension = ExtendBottomPointsAndRotate(measure, curvature, sidePoint1);

      var wedgeALength = new Vector(0.0, measure.Width, 0.0);
      var a1 = sidePoint1.A;
      var b1 = sidePoint1.B;
      var c1 = sidePoint1.C;
      var d1 = sidePoint1.D;
      var e1 = sidePoint1.E;

      var a2 = a1 + wedgeALength;
      var b2 = b1 + wedgeALength;
      var c2 = c1 + wedgeALength;
      var d2 = d1 + wedgeALength;
      var e2 = e1 + wedgeALength;

      // Disks of radius OuterRadius centred on the pipe axis (Z = OuterRadius) in each side plane.
      // They are subtracted from the side polygons, cutting the faces along the pipe's circle.
      var disk1 = new Disk(new Point(0, -halfWidth, curvature.OuterRadius), curvature.OuterRadius, new Vector(0, -1, 0));
      var disk2 = new Disk(new Point(0, +halfWidth, curvature.OuterRadius), curvature.OuterRadius, new Vector(0, +1, 0));

      List<Surface> surfaces;

      // Same face layout as on a plate but without the flat A–B rectangle; a cylindrical contact
      // face replaces it below.
      if (c1.IsApproximatelyEqualTo(d1))
      {
        surfaces = new List<Surface>();
        surfaces.Add(ComplexFlatSurface.CreateDifferenceOfFlatSurfaces(new Polygon(new[] { a1, b1, c1, e1 }), disk1));
        surfaces.Add(ComplexFlatSurface.CreateDifferenceOfFlatSurfaces(new Polygon(new[] { a2, e2, c2, b2 }), disk2));
        surfaces.Add(new Rectangle(new[] { b1, b2, c2, c1 }));
        surfaces.Add(new Rectangle(new[] { a1, e1, e2, a2 }));
        surfaces.Add(new Rectangle(new[] { e1, d1, d2, e2 }));
      }
      else
      {
        surfaces = new List<Surface>();
        surfaces.Add(ComplexFlatSurface.CreateDifferenceOfFlatSurfaces(new Polygon(new[] { a1, b1, c1, d1, e1 }), disk1));
        surfaces.Add(ComplexFlatSurface.CreateDifferenceOfFlatSurfaces(new Polygon(new[] { a2, e2, d2, c2, b2 }), disk2));
        surfaces.Add(new Rectangle(new[] { b1, b2, c2, c1 }));
        surfaces.Add(new Rectangle(new[] { a1, e1, e2, a2 }));
        surfaces.Add(new Rectangle(new[] { e1, d1, d2, e2 }));
        surfaces.Add(new Rectangle(new[] { d1, c1, c2, d2 }));
      }

      // The contact face mirrors ExtendBottomPointsAndRotate's branches. The axial and
      // primary-axis cases wrap about Y from 0 to twice the half angle. The rest wrap about X over
      // Length from minus to plus the half angle. Example: a half angle of 0.2014 gives 0..0.4028
      // or -0.2014..0.2014.
      if (measure.WedgePart == WedgePartType.AxialOutsideDiameter) 
      {
        surfaces.Add(new CylindricalArcSurface(
          new Point(0.0, 0.0, curvature.OuterRadius),
          curvature.OuterRadius, measure.Width,
          new Vector(0, 1, 0), new Vector(0, 0, -1),
          Angle.FromRadians(0), Angle.FromRadians(heightExtension * 2)));
      }
      else if (curvature.IsAlongPrimaryAxis && !measure.CenteredAtZero)
      {
        surfaces.Add(new CylindricalArcSurface(
          new Point(0.0, 0.0, curvature.OuterRadius),
          curvature.OuterRadius, measure.Width,
          new Vector(0, 1, 0), new Vector(0, 0, -1),
          Angle.FromRadians(0), Angle.FromRadians(heightExtension * 2)));
      }
      else
      {
        surfaces.Add(new CylindricalArcSurface(
          new Point(-measure.Length/2, 0.0, curvature.OuterRadius),
          curvature.OuterRadius, measure.Length,
          new Vector(1, 0, 0), new Vector(0, 0, -1),
          Angle.FromRadians(-heightExtension), Angle.FromRadians(heightExtension)));
      }
  
      return new CustomSolid(surfaces);
    }

    /// <summary>
    /// Picks a chord and radius and may shift the corners by Length/2. It then takes θ = asin(chord
    /// / 2 / radius), using 0 when the ratio exceeds 1, lifts A and B by radius * (1 - cos θ), and
    /// rotates about a Y-parallel axis through (0, 0, radius). The caller's points change in place
    /// and θ is returned.
    /// </summary>
    private static double ExtendBottomPointsAndRotate(WedgeMeasure measure, PipeCurvature curvature, WedgeSidePoints points)
    {
      double arg2;

      if (measure.WedgePart == WedgePartType.AxialOutsideDiameter)
      {
        // A PartRadius approximately zero falls back to OuterRadius. A nonzero one also shifts the
        // corners by Length/2, so the chord is centred on X = 0.
        var partRadius = !Comparison.AreApproximatelyEqual(curvature.PartRadius, 0) ? curvature.PartRadius : curvature.OuterRadius;
        if (!Comparison.AreApproximatelyEqual(curvature.PartRadius, 0))
        {
          points.Translate(measure.Length / 2, 0, 0);
        }
        arg2 = 0.5 * measure.Length / partRadius;
      }
      else if (curvature.IsAlongPrimaryAxis && !measure.CenteredAtZero)
      {
        // Moves A from X = 0 to Length/2 and B from -Length to -Length/2, centring the chord
        // before the rotation about X = 0.
        points.Translate(measure.Length / 2, 0, 0);
        arg2 = 0.5 * measure.Length / curvature.OuterRadius;
      } 
      else
      {
        if (!Comparison.AreApproximatelyEqual(curvature.PartRadius, 0))
        {
          points.Translate(measure.Length / 2, 0, 0);
        }
        arg2 = 0.5 * measure.Width / curvature.OuterRadius;
      }

      // Example: Length 20 and radius 50 give arg2 = 0.2 and θ ≈ 0.2014 rad. A ratio above 1 gives
      // θ = 0, which means no lift and, in the θ-based branches, no rotation.
      var heightExtension = arg2 <= 1 ? Math.Asin(arg2) : 0;

      if (measure.WedgePart != WedgePartType.AxialOutsideDiameter)
      {
        // Example: 50 - 50 * cos(0.2014) ≈ 1.01. Adding it to Z moves only A and B toward +Z, the
        // side where the pipe axis lies; the top corners stay.
        var roofhickness = curvature.OuterRadius - Math.Cos(heightExtension) * curvature.OuterRadius;
        points.A = points.A.Translated(0, 0, roofhickness);
        points.B = points.B.Translated(0, 0, roofhickness);
      }
      else
      {
        var partRadius = !Comparison.AreApproximatelyEqual(curvature.PartRadius, 0) ? curvature.PartRadius : curvature.OuterRadius;
        var roofhickness = partRadius - Math.Cos(heightExtension) * partRadius;
        points.A = points.A.Translated(0, 0, roofhickness);
        points.B = points.B.Translated(0, 0, roofhickness);
      }

      // Only the first matching branch rotates. The circumferential case with a part radius uses
      // its own angle from Length and PartRadius instead of θ, and cases that match no branch are
      // not rotated.
      if (measure.WedgePart == WedgePartType.AxialOutsideDiameter && !Comparison.AreApproximatelyEqual(curvature.PartRadius, 0))
      {
        points.RotateAround(new Point(0, 0, curvature.PartRadius), new Vector(0, 1, 0), heightExtension);
      }
      else if (curvature.IsAlongPrimaryAxis && !measure.CenteredAtZero)
      {
        points.RotateAround(new Point(0, 0, curvature.OuterRadius), new Vector(0, 1, 0), heightExtension);
      }
      else if (measure.WedgePart == WedgePartType.CircumferentialOutsideDiameter && !Comparison.AreApproximatelyEqual(curvature.PartRadius, 0))
      {
        arg2 = 0.5 * measure.Length / curvature.PartRadius;
        points.RotateAround(new Point(0, 0, curvature.PartRadius), new Vector(0, 1, 0), arg2 <= 1 ? Math.Asin(arg2) : 0);
      }
      return heightExtension;
    }

    /// <summary>
    /// Returns the point on the perpendicular bisector of A–B in the XZ plane at distance hypotenus
    /// from their midpoint. Substituting z = m * x + c into (x - mid.X)² + (z - mid.Z)² = h² gives
    /// f * x² + e * x + d = 0, and the root with x ≥ mid.X is kept. A and B must differ in Z, or m
    /// is infinite.
    /// </summary>
    private static Point FindNewCentroid(WedgeSidePoints points, double hypotenus)
    {
      var m = -1.0 / ((points.A.Z - points.B.Z) / (points.A.X - points.B.X));
      var mid = new Point((points.A.X + points.B.X) / 2, (points.A.Y + points.B.Y) / 2, (points.A.Z + points.B.Z) / 2);
      var c = mid.Z - m * mid.X;
      var d = mid.X * mid.X - hypotenus * hypotenus + Math.Pow(mid.Z - c, 2);
      var e = -2 * mid.X - 2 * (mid.Z - c) * m;
      var f = 1 + m * m;

      var x1 = (-e - Math.Sqrt(e * e - 4 * f * d)) / (2 * f);
      var x2 = (-e + Math.Sqrt(e * e - 4 * f * d)) / (2 * f);

      var x = x1 >= mid.X ? x1 : x2;
      return new Point(x, mid.Y, m * x + c);
    }

    public static IContour CreateWedgeSideContour(WedgeMeasure measure, WedgeOffsets offsets, PipeCurvature? curvature)
    {
      // Width is not checked, because the side face lies in one plane and a zero Width only moves
      // that plane to Y = 0.
      if (Comparison.AreApproximatelyEqual(measure.Length, 0) ||
        Comparison.AreApproximatelyEqual(measure.Height, 0))
      {
        return CreateEmptyContour();
      }

      var a = 0.5 * measure.Width;
      if (!TryComputeSidePointsForWedge(-a, measure, offsets, out var sidePoint1, curvature))
      {
        return CreateEmptyContour();
      }

      var segments = new List<ISegment>(5);

      var heightExtension = 0.0;

      Point center = new Point(0, -a, 0);

      if (curvature.HasValue)
      {
        // The bend is done inline so the arc centre can be found. After the Length/2 shift, A.X is
        // half the chord, so c = sqrt(R² - (L/2)²) is the distance from the chord midpoint to a
        // circle of OuterRadius through A and B. Example: R 50 and L 20 give c ≈ 48.99. Rotation
        // keeps distances, so FindNewCentroid returns that centre.
        if (measure.WedgePart == WedgePartType.AxialOutsideDiameter && !Comparison.AreApproximatelyEqual(curvature.Value.PartRadius, 0))
        {
          sidePoint1.Translate(measure.Length / 2, 0, 0);
          var sin2 = 0.5 * measure.Length / curvature.Value.PartRadius;
          heightExtension = sin2 <= 1 ? Math.Asin(sin2) : 0;
          var roofhickness = curvature.Value.PartRadius - Math.Cos(heightExtension) * curvature.Value.PartRadius;
          sidePoint1.A = sidePoint1.A.Translated(0, 0, roofhickness);
          sidePoint1.B = sidePoint1.B.Translated(0, 0, roofhickness);

          double c = Math.Sqrt(curvature.Value.OuterRadius * curvature.Value.OuterRadius - (sidePoint1.A.X * sidePoint1.A.X));

          sidePoint1.RotateAround(new Point(0, 0, curvature.Value.PartRadius), new Vector(0, 1, 0), heightExtension);
          center = FindNewCentroid(sidePoint1, c);
        }
        else
        {
          heightExtension = ExtendBottomPointsAndRotate(measure, curvature.Value, sidePoint1);
          // For other curved cases the arc centre is on the pipe axis at Z = OuterRadius: at X =
          // -Length/2 for the axial outside-diameter part, otherwise at X = 0.
          if (measure.WedgePart == WedgePartType.AxialOutsideDiameter)
          {
            center = new Point(-measure.Length / 2, -a, curvature.Value.OuterRadius);
          }
          else
          {
            center = new Point(0, -a, curvature.Value.OuterRadius);
          }
        }
      }

      // Segments run D → C → B → A → E → D to close the loop. D–C is skipped when the two corners
      // coincide, as in the box case.
      if (!sidePoint1.C.IsApproximatelyEqualTo(sidePoint1.D))
      {
        segments.Add(new LineSegment(sidePoint1.D, sidePoint1.C));
      }

      segments.Add(new LineSegment(sidePoint1.C, sidePoint1.B));

      // The contact edge is an arc only when the bend angle is positive. Axial parts arc from B to
      // A about the found centre, and primary-axis parts arc over -2θ..0. Everything else uses a
      // straight B–A edge.
      if (curvature.HasValue && measure.WedgePart == WedgePartType.AxialOutsideDiameter && Comparison.IsGreaterThan(heightExtension, 0))
      {
        segments.Add(new ArcSegment(
          center, curvature.Value.OuterRadius,
          new Vector(0, -1, 0), new Vector(0, 0, -1),
          sidePoint1.B, sidePoint1.A));
      }
      else if (curvature.HasValue && curvature.Value.IsAlongPrimaryAxis && Comparison.IsGreaterThan(heightExtension, 0) && !measure.CenteredAtZero)
      {
        segments.Add(new ArcSegment(
          center,
          curvature.Value.OuterRadius,
          new Vector(0, -1, 0), new Vector(0, 0, -1),
          Angle.FromRadians(-heightExtension * 2), Angle.FromRadians(0)));
      }
      else
      {
        segments.Add(new LineSegment(sidePoint1.B, sidePoint1.A));
      }

      segments.Add(new LineSegment(sidePoint1.A, sidePoint1.E));
      segments.Add(new LineSegment(sidePoint1.E, sidePoint1.D));

      return new Contour(segments, new Vector(0, 1, 0));
    }

    public static IContour CreateWedgeTopContour(WedgeMeasure measure, WedgeOffsets offsets, PipeCurvature? curvature)
    {
      if (Comparison.AreApproximatelyEqual(measure.Width, 0) ||
        Comparison.AreApproximatelyEqual(measure.Length, 0))
      {
        return CreateEmptyContour();
      }

      var halfWidth = 0.5 * measure.Width;
      var wedgeALength = new Vector(0.0, measure.Width, 0.0);
      // The side points are needed for D and E only; Height is not checked because the top edge
      // stays defined even when Height is zero.
      if (!TryComputeSidePointsForWedge(-halfWidth, measure, offsets, out var sidePoint1, curvature))
      {
        return CreateEmptyContour();
      }

      if (curvature.HasValue)
      {
        // The returned angle is discarded; only the bent D and E corners matter here.
        ExtendBottomPointsAndRotate(measure, curvature.Value, sidePoint1);
      }

      var c1 = sidePoint1.D;
      var d1 = sidePoint1.E;
      var c3 = c1 + wedgeALength;
      var d3 = d1 + wedgeALength;

      // The top rectangle joins D–E on both side planes. Normal example: D = (-35, -W/2, -10) and
      // E = (0, -W/2, -10) give (35, 0, 0) × (0, -W, 0) = (0, 0, -35W), normalised to (0, 0, -1).
      return new Contour(
          new List<ISegment>
          {
                new LineSegment(c1, d1),
                new LineSegment(d1, d3),
                new LineSegment(d3, c3),
                new LineSegment(c3, c1),
          }, (d1 - c1).CrossProductWith(d1 - d3).Normalized);
    }

    public static IContour CreateWedgeEndContour(WedgeMeasure measure, WedgeOffsets offsets, PipeCurvature? curvature)
    {
      if (Comparison.AreApproximatelyEqual(measure.Width, 0) ||
        Comparison.AreApproximatelyEqual(measure.Height, 0))
      {
        return CreateEmptyContour();
      }

      var halfWidth = 0.5 * measure.Width;
      var roofAngleInRad = AngleConversion.ConvertDegreesToRadians(measure.RoofAngle);
      var wedgeALength = new Vector(0.0, measure.Width, 0.0);
      // Curvature only reaches the side-point computation here; the end face is not bent, so A and
      // E keep their flat positions.
      if (!TryComputeSidePointsForWedge(-halfWidth, measure, offsets, out var sidePoint1, curvature))
      {
        return CreateEmptyContour();
      }

      var d1 = sidePoint1.E;
      var b3 = d1 + wedgeALength;
      var a1 = sidePoint1.A;
      var a3 = a1 + wedgeALength;

      // With a roof, the end outline gains a fifth point at the ridge X. Example: RoofAngle 10°,
      // Width 20 and Height 10 put the ridge at Z ≈ -11.76, between the two top corners.
      if (!Comparison.AreApproximatelyEqual(roofAngleInRad, 0))
      {
        ComputeMiddlePointsForWedge(measure, out WedgeMiddlePoints wedgeMiddlePoint);
        return new Contour(
          new List<ISegment>(5)
          {
            new LineSegment(a1, a3),
            new LineSegment(a3, b3),
            new LineSegment(b3, wedgeMiddlePoint.X),
            new LineSegment(wedgeMiddlePoint.X, d1),
            new LineSegment(d1, a1),
          }, new Vector(1.0, 0.0, 0.0));
      }

      // Without a roof, the end face is the rectangle A → E → E + Width → A + Width, with normal
      // +X.
      return new Contour(
        new List<ISegment>(4)
          {
          new LineSegment(a1, d1),
          new LineSegment(d1, b3),
          new LineSegment(b3, a3),
          new LineSegment(a3, a1),
          }, new Vector(1.0, 0.0, 0.0));
    }

    /// <summary>
    /// Returned by the builders whenever a dimension is approximately zero.
    /// </summary>
    public static ISolid CreateEmptySolid()
    {
      return new EmptySolid();
    }

    public static IContour CreateEmptyContour()
    {
      return new EmptyContour();
    }

    /// <summary>
    /// Reads the value converted from the observable's own unit into the requested one.
    /// </summary>
    public static double ValueIn(this IObservableValue<double> observable, UnitType unit)
    {
      return UnitUtils.Convert(observable.Value, observable.Unit, unit);
    }

    /// <summary>
    /// Converts from the given unit into the observable's unit before storing. A variable typed as
    /// ObservableValue&lt;double&gt; binds to the next overload, which stores through SetValue
    /// instead.
    /// </summary>
    public static void SetValueFrom(this IObservableValue<double> observable, double value, UnitType unit)
    {
      observable.Value = UnitUtils.Convert(value, unit, observable.Unit);
    }
    
    public static void SetValueFrom(this ObservableValue<double> observable, double value, UnitType unit)
    {
      observable.SetValue(UnitUtils.Convert(value, unit, observable.Unit));
    }

    /// <summary>
    /// Placement of the wedge from the probe positioning. Plate-like specimens get a plain offset.
    /// Pipes and bars get a rotation about their axis plus the matching point on the circle.
    /// </summary>
    public static TransformationMatrix CreateWedgeTransformationMatrix(ISpecimen specimen,
      IProbePositioning positioning)
    {
      // Without positioning the result is a default-constructed matrix.
      if (positioning != null)
      {
        var skewRotation = TransformationMatrix.CreateRotationAroundZAxis(
          Angle.FromDegrees(positioning.Skew.Value));
        TransformationMatrix rotation;
        TransformationMatrix translation;
        // A null specimen takes the plate path too; the under-plate branch below is then skipped.
        if (specimen == null || specimen.PartType.Value == PartType.Plate || specimen.IsPlateForPipe)
        {
          translation = TransformationMatrix.CreateTranslation(new Vector(GeometryUtils.ValueIn(positioning.ScanOffset, UnitType.Millimeter), GeometryUtils.ValueIn(positioning.IndexOffset, UnitType.Millimeter), 0));
          // Under a plate, the wedge is shifted by the plate thickness along Z and mirrored in Z
          // with scale (1, 1, -1).
          if (specimen != null && positioning.IsUnderPlate)
          {
            translation *= TransformationMatrix.CreateTranslation(new Vector(0, 0, GeometryUtils.ValueIn(specimen.Plate.Thickness, UnitType.Millimeter)));
            rotation = TransformationMatrix.CreateScale(new Vector(1, 1, -1));
          }
          else
          {
            rotation = new TransformationMatrix();
          }
        }
        else
        {
          // The offset along the circumference divided by the radius gives an angle in radians,
          // and the specimen's origin offset is added. Example: R 100, index offset 31.42 mm and
          // origin 0 give ε ≈ 0.3142 (18°), y ≈ 30.90 and z = 100 * (1 - 0.951) ≈ 4.89.
          var isAxial = IsScanDirectionAxial(specimen);
          var radius = GetOuterRadiusInMillimeter(specimen);

          if (isAxial)
          {
            var sin = GeometryUtils.ValueIn(positioning.IndexOffset, UnitType.Millimeter) / radius;
            var originOffset = specimen.GetOriginIndexOffsetInRadians();
            var epsilon = sin + originOffset;
            rotation = TransformationMatrix.CreateRotationAroundXAxis(Angle.FromRadians(epsilon));
            translation = TransformationMatrix.CreateTranslation(new Vector(GeometryUtils.ValueIn(positioning.ScanOffset, UnitType.Millimeter),
              Math.Sin(epsilon) * radius, (1.0 - Math.Cos(epsilon)) * radius));
          }
          else
          {
            // Same arc-over-radius method using the scan offset, rotating about Y by -ε and
            // placing the wedge at x = R * sin ε.
            var cos = GeometryUtils.ValueIn(positioning.ScanOffset, UnitType.Millimeter) / radius;
            var originOffset = specimen.GetOriginScanOffsetInRadians();
            var epsilon = cos + originOffset;
            rotation = TransformationMatrix.CreateRotationAroundYAxis(Angle.FromRadians(-epsilon));
            translation = TransformationMatrix.CreateTranslation(new Vector(Math.Sin(epsilon) * radius,
              GeometryUtils.ValueIn(positioning.IndexOffset, UnitType.Millimeter), (1.0 - Math.Cos(epsilon)) * radius));
          }
        }

        // Matrix products do not commute, so swapping these factors changes the placement.
        return translation * rotation * skewRotation;
      }

      return new TransformationMatrix();
    }

    /// <summary>
    /// Pipe and curved plate read Pipe.ScanOrientation. Every other part type, Plate included,
    /// reads the Bar's.
    /// </summary>
    public static bool IsScanDirectionAxial(ISpecimen specimen)
    {
      if (specimen.PartType.Value == PartType.Pipe || specimen.PartType.Value == PartType.CurvedPlate)
      {
        return specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial;
      }

      return specimen.Bar.ScanOrientation.Value == ScanOrientation.Axial;
    }

    /// <summary>
    /// Pipe and curved plate use the pipe's outer radius; any other type uses the bar radius, in
    /// millimetres.
    /// </summary>
    public static double GetOuterRadiusInMillimeter(ISpecimen specimen)
    {
      if (specimen.PartType.Value == PartType.Pipe || specimen.PartType.Value == PartType.CurvedPlate)
      {
        return specimen.Pipe.OuterRadius.ValueIn(UnitType.Millimeter);
      }
      return specimen.Bar.Radius.ValueIn(UnitType.Millimeter);
    }

    /// <summary>
    /// Delegates to GetThicknessIn, so a bar returns its diameter.
    /// </summary>
    public static double GetThicknessInMeterWhenAssimilableToPlate(ISpecimen specimen)
    {
      return GetThicknessIn(specimen, UnitType.Meter);
    }

    /// <summary>
    /// Only plates have a length here; every other part type returns 0.
    /// </summary>
    public static double GetLengthInMillimeterWhenAssimilableToPlate(ISpecimen specimen)
    {
      if (specimen.PartType.Value == PartType.Plate)
      {
        return specimen.Plate.Length.ValueIn(UnitType.Millimeter);
      }
      return 0;
    }

    /// <summary>
    /// Any part type not listed returns 0 instead of throwing.
    /// </summary>
    public static double GetLengthIn(this ISpecimen specimen, UnitType type)
    {
      if (specimen.PartType.Value == PartType.Plate)
      {
        return specimen.Plate.Length.ValueIn(type);
      }
      else if (specimen.PartType.Value == PartType.Bar)
      {
        return specimen.Bar.Length.ValueIn(type);
      }
      else if (specimen.PartType.Value == PartType.Pipe || specimen.PartType.Value == PartType.CurvedPlate)
      {
        return specimen.Pipe.Length.ValueIn(type);
      }
      return 0;
    }
    
    /// <summary>
    /// Delegates to GetWidthIn, so pipes and bars return their length.
    /// </summary>
    public static double GetWidthInMeterWhenAssimilableToPlate(ISpecimen specimen)
    {
      return GetWidthIn(specimen, UnitType.Meter);
    }

    /// <summary>
    /// A bar's thickness is its diameter, twice the radius.
    /// </summary>
    public static double GetThicknessIn(this ISpecimen specimen, UnitType unit)
    {
      if (specimen.PartType.Value == PartType.Plate)
      {
        return specimen.Plate.Thickness.ValueIn(unit);
      }
      else if (specimen.PartType.Value == PartType.Pipe || specimen.PartType.Value == PartType.CurvedPlate)
      {
        return specimen.Pipe.Thickness.ValueIn(unit);
      }
      return specimen.Bar.Radius.ValueIn(unit) * 2;
    }

    /// <summary>
    /// Same choice as GetThicknessIn, but the raw stored value without unit conversion, so the unit
    /// depends on each observable.
    /// </summary>
    public static double GetThickness(this ISpecimen specimen)
    {
      if (specimen.PartType.Value == PartType.Plate)
      {
        return specimen.Plate.Thickness.Value;
      }
      else if (specimen.PartType.Value == PartType.Pipe || specimen.PartType.Value == PartType.CurvedPlate)
      {
        return specimen.Pipe.Thickness.Value;
      }
      return specimen.Bar.Radius.Value * 2;
    }
    
    /// <summary>
    /// Pipe and curved plate return the pipe Length as width; other non-plate types return the bar
    /// Length.
    /// </summary>
    public static double GetWidthIn(this ISpecimen specimen, UnitType unit)
    {
      if (specimen.PartType.Value == PartType.Plate)
      {
        return specimen.Plate.Width.ValueIn(unit);
      }
      else if (specimen.PartType.Value == PartType.Pipe || specimen.PartType.Value == PartType.CurvedPlate)
      {
        return specimen.Pipe.Length.ValueIn(unit);
      }
      return specimen.Bar.Length.ValueIn(unit);
    }

    public static IContour CreateRectangularContour(Point center, Vector firstAxis, Vector secondAxis,
      double firstLength, double secondLength)
    {
      // Example: centre at origin, axes X and Y, lengths 4 and 2 give pA = (-2, 1), pB = (-2, -1),
      // pC = (2, -1), pD = (2, 1), traced in that order.
      var m1 = firstLength * 0.5;
      var m2 = secondLength * 0.5;
      var pA = center.Translated(-m1 * firstAxis).Translated(m2 * secondAxis);
      var pB = center.Translated(-m1 * firstAxis).Translated(-m2 * secondAxis);
      var pC = center.Translated(+m1 * firstAxis).Translated(-m2 * secondAxis);
      var pD = center.Translated(+m1 * firstAxis).Translated(m2 * secondAxis);
      return new Contour(new List<ISegment>
      {
        new LineSegment(pA, pB),
        new LineSegment(pB, pC),
        new LineSegment(pC, pD),
        new LineSegment(pD, pA),
      });
    }

    public static IContour CreateCircularContour(Point centroid, Vector normal, Vector orientation, double radius)
    {
      // A single arc spanning 0–360° forms the whole circle.
      return new Contour(new List<ISegment> { new ArcSegment(centroid, radius, normal, orientation, Angle.FromDegrees(0), Angle.FromDegrees(360)) });
    }

    public static Point Translated(this Point p, Vector v)
    {
      return new Point(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
    }

    public static Point Translated(this Point p, double dx, double dy, double dz)
    {
      return new Point(p.X + dx, p.Y + dy, p.Z + dz);
    }

    /// <summary>
    /// Moves the point into the centre's frame, rotates it about the axis, then moves it back,
    /// giving a rotation about the line through center.
    /// </summary>
    public static Point RotatedAround(this Point p, Point center, Vector axis, double angleInRad)
    {
      return center + (p - center).RotateVectorAroundArbitraryAxis(angleInRad, axis);
    }

    public static Solid GeneratePipeShape(Vector orientation, double innerRadius, double outerRadius,
      double start, double end, Angle firstAngle, Angle lastAngle)
    {
      // The axis sits at Z = outerRadius and midway between start and end along orientation; only
      // orientation's X and Y are used.
      var p = new Point((start + (end - start) / 2) * orientation.X, (start + (end - start) / 2) * orientation.Y, outerRadius);
      var vectorZ = new Vector(0d, 0d, 1d);
      var length = end - start;

      // Outer and inner cylindrical arcs share one angle range, and the two end caps are
      // ring–sector intersections over the same range.
      var solid = new CustomSolid(new Surface[]
      {
        new CylindricalArcSurface(p, outerRadius, length, orientation, vectorZ,
          firstAngle, lastAngle),
        new CylindricalArcSurface(p, innerRadius, length, orientation, vectorZ,
          firstAngle, lastAngle),
        CreateArcRingSurface(p + orientation * end, innerRadius, outerRadius, orientation, vectorZ, firstAngle, lastAngle),
        CreateArcRingSurface(p + orientation * start, innerRadius, outerRadius, orientation, vectorZ, firstAngle, lastAngle),
      });

      return solid;
    }

    private static Surface CreateArcRingSurface(Point centroid, double innerRadius, double outerRadius,
      Vector planeNormal, Vector radialDirection, Angle firstAngle, Angle lastAngle)
    {
      Ring ring = new Ring(centroid, innerRadius, outerRadius, planeNormal);
      DiskSector sector = new DiskSector(centroid, outerRadius, planeNormal, radialDirection, firstAngle, lastAngle);
      // The intersection keeps only the part of the ring between firstAngle and lastAngle.
      return ComplexFlatSurface.CreateIntersectionOfFlatSurfaces(ring, sector);
    }

    public static (Angle, Angle) GetAngleRangeForPipeShape(double outerRadius, bool isAxial, double startX, double endX)
    {
      var perimeter = outerRadius * 2 * Math.PI;
      var direction = isAxial ? 1d : -1d;

      // Maps a position along the circumference to an angle measured from 180°. Example: R 50,
      // perimeter ≈ 314.16, startX 0 and endX 78.54 axial give 180° to 270°. Non-axial, the same
      // inputs give 180° and 90°, swapped below to (90°, 180°).
      var firstAngle = Angle.FromDegrees(180 + direction * startX / perimeter * 360);
      var lastAngle = Angle.FromDegrees(180 + direction * endX / perimeter * 360);
      if (!isAxial)
      {
        var temp = lastAngle;
        lastAngle = firstAngle;
        firstAngle = temp;
      }

      // A span longer than the circumference sets both angles equal.
      if (endX - startX > perimeter)
      {
        lastAngle = firstAngle;
      }

      return (firstAngle, lastAngle);
    }

    /// <summary>
    /// Every surface list is empty, and Clone and Transform return fresh empty solids, so callers
    /// can treat it like any other solid.
    /// </summary>
    private class EmptySolid : ISolid
    {
      public IContour GetContour()
      {
        return new EmptyContour();
      }

      public object Clone()
      {
        return new EmptySolid();
      }

      public IReadOnlyList<TruncatedTorus> TruncatedTori => Array.Empty<TruncatedTorus>();
      public IReadOnlyList<Torus> Tori => Array.Empty<Torus>();
      public IReadOnlyList<TruncatedConicalSurface> TruncatedConicalSurfaces => Array.Empty<TruncatedConicalSurface>();
      public IReadOnlyList<ConicalSurface> ConicalSurfaces => Array.Empty<ConicalSurface>();
      public IReadOnlyList<CylindricalArcSurface> CylindricalArcSurfaces => Array.Empty<CylindricalArcSurface>();
      public IReadOnlyList<CylindricalSurface> CylindricalSurfaces => Array.Empty<CylindricalSurface>();
      public IReadOnlyList<Rectangle> Rectangles => Array.Empty<Rectangle>();
      public IReadOnlyList<Polygon> Polygons => Array.Empty<Polygon>();
      public IReadOnlyList<DiskSector> DiskSectors => Array.Empty<DiskSector>();
      public IReadOnlyList<Disk> Disks => Array.Empty<Disk>();
      public IReadOnlyList<PrimitiveFlatSurface> PrimitiveFlatSurfaces => Array.Empty<PrimitiveFlatSurface>();
      public IReadOnlyList<Ring> Rings => Array.Empty<Ring>();
      public IReadOnlyList<ComplexFlatSurface> ComplexFlatSurfaces => Array.Empty<ComplexFlatSurface>();
      public IReadOnlyList<FlatSurface> FlatSurfaces => Array.Empty<FlatSurface>();
      public IReadOnlyList<ISurface> Surfaces => Array.Empty<ISurface>();

      public ISolid Transform(TransformationMatrix matrix)
      {
        return new EmptySolid();
      }
    }

    /// <summary>
    /// Both Sort overloads return the same instance. The contour reports not closed and not
    /// oriented, a Clockwise winding and a default Vector as normal.
    /// </summary>
    private class EmptyContour : IContour
    {
      public object Clone()
      {
        return new EmptyContour();
      }

      public IContour Sort(Point firstPoint, WindingDirection windingDirection)
      {
        return this;
      }

      public IContour Sort(Point firstPoint)
      {
        return this;
      }

      public bool IsOriented => false;
      public bool IsClosed => false;
      public WindingDirection WindingDirection => WindingDirection.Clockwise;
      public Vector PlaneNormal => new Vector();

      public IReadOnlyList<ArcSegment> ArcSegments => Array.Empty<ArcSegment>();
      public IReadOnlyList<LineSegment> LineSegments => Array.Empty<LineSegment>();
      public IReadOnlyList<ISegment> Segments => Array.Empty<ISegment>();

      public IContour Transform(TransformationMatrix matrix)
      {
        return new EmptyContour();
      }
    }
  }
}
