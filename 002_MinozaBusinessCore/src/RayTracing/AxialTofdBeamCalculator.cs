/*
 * Builds the center lines of a two-leg TOFD beam on a cylindrical specimen whose probes face along
 * the axis. The constructor converts the radius, the offsets and the probe center separation to
 * meters once, and the other methods read those fields. CalculateBeamSpread first builds the
 * pulser leg, from the pulser's surface point to where its refracted ray meets the centerline. It
 * then builds the receiver leg, from the receiver's surface point to a copy of that same end
 * point. Every point takes the scan offset as its first coordinate.
 */
using System;

using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;

using FoundationCLI.Geometry3D;

using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.RayTracing
{
  internal class AxialTofdBeamCalculator
  {
    private readonly IConventionalProbeAssemblyParameters _probeAssemblyParameters;
    private readonly ISpecimen _specimen;
    private readonly IBeamPositioning _beamPositioning;

    /// <summary>
    /// The outer radius is read as millimeters and stored in meters.
    /// </summary>
    private readonly double _radiusInMeter;

    /// <summary>
    /// The probe assembly's index offset plus the specimen's origin index offset, both in meters,
    /// gives the arc position of the centerline.
    /// </summary>
    private readonly double _indexOffsetInMeter;
    private readonly double _scanOffsetInMeter;
    /// <summary>
    /// The arc length along the outer surface between the two probe centers, converted from the
    /// straight separation. For example, radius 0.1 m and separation 0.1 m give asin(0.05 / 0.1) =
    /// π/6 per half, so the arc is 0.1 × π/3 ≈ 0.1047 m.
    /// </summary>
    private readonly double _surfacePcsInMeter;

    public AxialTofdBeamCalculator(IConventionalProbeAssemblyParameters probeAssemblyParameters, ISpecimen specimen, IBeamPositioning beamPositioning)
    {
      _probeAssemblyParameters = probeAssemblyParameters;
      _specimen = specimen;
      _beamPositioning = beamPositioning;

      _radiusInMeter = UnitUtils.Convert(_specimen.GetOuterRadius(), UnitType.Millimeter, UnitType.Meter);

      var indexOffset = UnitUtils.Convert(_probeAssemblyParameters.IndexOffset.Value, _probeAssemblyParameters.IndexOffset.Unit, UnitType.Meter);
      var specimenIndexOffset = _specimen.GetOriginIndexOffsetInMeter();
      _indexOffsetInMeter = indexOffset + specimenIndexOffset;

      _scanOffsetInMeter = UnitUtils.Convert(_probeAssemblyParameters.ScanOffset.Value, _probeAssemblyParameters.ScanOffset.Unit, UnitType.Meter);

      var centerSeparationInMeters = UnitUtils.Convert(_probeAssemblyParameters.ProbeCenterSeparation.Value, _probeAssemblyParameters.ProbeCenterSeparation.Unit, UnitType.Meter);
      _surfacePcsInMeter = AxialUtils.AbsolutePcsToSurfacePcs(_radiusInMeter, centerSeparationInMeters);
    }

    public BeamSpread CalculateBeamSpread()
    {
      // Returns null when any dependency is missing, so callers must handle a null spread.
      if (_probeAssemblyParameters == null || _specimen == null || _beamPositioning == null)
      {
        return null;
      }

      // Only a skew of about 90 degrees gives a spread; any other skew returns null.
      if (!Comparison.AreApproximatelyEqual(_probeAssemblyParameters.Skew.Value, 90))
      {
        return null;
      }

      var spread = new BeamSpread();

      var pulserLegSpread = CalculatePulserLegSpread();
      // The receiver leg ends at the pulser leg's end point, so both legs meet on the centerline.
      var receiverLegSpread = CalculateReceiverLegSpread(pulserLegSpread.CenterSpread.SecondPoint);

      spread.AddLegSpread(pulserLegSpread);
      spread.AddLegSpread(receiverLegSpread);

      return spread;
    }

    private LegSpread CalculatePulserLegSpread()
    {
      var legSpread = new LegSpread();

      // First point, second point of pulser beam.
      var firstPoint = GetPulserFirstPoint();
      var secondPoint = GetPulserSecondPoint();

      var lineSegment = new LineSegment(firstPoint, secondPoint);
      legSpread.CenterSpread = lineSegment;

      return legSpread;
    }

    private LegSpread CalculateReceiverLegSpread(ICloneable pulserSecondPoint)
    {
      var legSpread = new LegSpread();

      var firstPoint = GetReceiverFirstPoint();
      // The receiver segment gets its own copy of the meeting point, not the pulser's instance. If
      // the clone is not a Point, `as` yields null.
      var secondPoint = pulserSecondPoint.Clone() as Point;

      var lineSegment = new LineSegment(firstPoint, secondPoint);
      legSpread.CenterSpread = lineSegment;

      return legSpread;
    }

    /// <summary>
    /// The pulser sits half the surface separation before the centerline.
    /// </summary>
    private Point GetPulserFirstPoint()
    {
      var pcsFactor = -1;
      return GetFirstPoint(pcsFactor);
    }

    /// <summary>
    /// The receiver sits half the surface separation after the centerline.
    /// </summary>
    private Point GetReceiverFirstPoint()
    {
      var pcsFactor = 1;
      return GetFirstPoint(pcsFactor);
    }

    /// <summary>
    /// With an index offset of 0 and a surface separation of 0.1047 m, the pulser lies at arc
    /// -0.0524 m and the receiver at +0.0524 m. GetSurfacePosition maps each arc to (R·sinθ, R −
    /// R·cosθ).
    /// </summary>
    private Point GetFirstPoint(double pcsFactor)
    {
      var offsetFromRadius = _indexOffsetInMeter + pcsFactor * _surfacePcsInMeter / 2;
      var (positionX, positionY) = AxialUtils.GetSurfacePosition(_radiusInMeter, offsetFromRadius);
      return CreatePoint(positionX, positionY);
    }

    private Point GetPulserSecondPoint()
    {
      var refractedAngle = _beamPositioning.RefractedAngle;

      // This emission offset is the same arc position GetPulserFirstPoint uses, so the ray starts
      // at the pulser leg's first point.
      var emissionOffsetFromRadius = _indexOffsetInMeter - _surfacePcsInMeter / 2;
      var centerOffsetFromRadius = _indexOffsetInMeter; // centerPointPosition is located on centerline.

      var (positionX, positionY) =
        AxialUtils.GetIntersectionWithCenterLine(_radiusInMeter, refractedAngle, emissionOffsetFromRadius, centerOffsetFromRadius);

      return CreatePoint(positionX, positionY);
    }

    private Point CreatePoint(double x, double y)
    {
      // The x and y from AxialUtils become the second and third coordinates of the point.
      return new Point(_scanOffsetInMeter, x, y);
    }
  }
}
