/*
 * Projects each beam context's programmed A-scan window onto a two-point line in surface and
 * depth, and caches one line per context ID; on request it projects a gate's C-scan window the
 * same way. Time start and range become sound-path lengths at the current velocity. They are
 * projected onto the surface through the refracted and skew angles and shifted by the beam's index
 * or scan offset, while depths come straight from the window. The cache and both axes are rebuilt
 * in the constructor, in UpdateCache and on every beam formation change, and GetClosestContext
 * picks the cached line nearest a point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Data;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;


using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Utils;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;

using UltrasoundFoundation;
using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Is responsible of a beam formation, and compare positions to identify the closest context from an angle corrected position point.
    /// </summary>
    internal class AngleCorrectedBeamFormationPositioningProvider : Model.UltrasoundTechnology.IAngleCorrectedBeamFormationPositioningProvider
    {
        /// <summary>
        /// Raised only from HandleBeamFormationChanged, after the rebuild; UpdateCache does not
        /// raise it.
        /// </summary>
        public event EventHandler FormationChanged;
        /// <summary>
        /// Both axes are resized from the cache and keep their previous extents while the cache is
        /// empty.
        /// </summary>
        public IReadOnlyAxis SurfaceAxis => _surfaceAxis;
        public IReadOnlyAxis DepthAxis => _depthAxis;

        public AngleCorrectedBeamFormationPositioningProvider(IBeamsCollections beamCollections, IProbePositioning probePositioning, Func<double> velocityAccessor)
        {
            if (beamCollections == null)
            {
                throw new ArgumentNullException(nameof(beamCollections));
            }
            if (probePositioning == null)
            {
                throw new ArgumentNullException(nameof(probePositioning));
            }
            if (velocityAccessor == null)
            {
                throw new ArgumentNullException(nameof(velocityAccessor));
            }

            // UpdateContextsAndAxes reads all three fields, so they must be assigned before the
            // first fill below.
            _beamCollections = beamCollections;
            _probePositioning = probePositioning;
            _velocityAccessor = velocityAccessor;

            UpdateContextsAndAxes();

            _beamCollections.BeamFormationChanged += HandleBeamFormationChanged;
        }

        /// <summary>
        /// Returns the position of a context based on its identifier.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        public IPositionAccessor<AngleCorrectedPosition> GetContextPosition(int contextId)
        {
            // The int ID is cast to the collection's uint key, and this one context's entry is
            // recomputed so the result reflects its current window and angles.
            var context = _beamCollections.Contexts[(uint)contextId];
            UpdateCachedContextPosition(context);
            // Each refresh stores a new accessor, so the object returned here is a snapshot that
            // does not follow later changes.
            return _contextPositionCache[contextId];
        }

        /// <summary>
        /// Returns the window position of a context gate based on its identifier.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="gateId">The gate identifier.</param>
        public IPositionAccessor<AngleCorrectedPosition> GetContextGatePosition(int contextId, int gateId)
        {
            var context = _beamCollections.Contexts[(uint)contextId];
            var gate = context.Gates[gateId];

            // Unlike GetContextPosition, this uses the gate's C-scan window and is computed on
            // every call without touching the cache.
            var depthStart = gate.CscanWindow.StartInDepth.Value;
            var depthEnd = depthStart + gate.CscanWindow.RangeInDepth.Value;

            var refractedAngleInRad = AngleConversion.ConvertDegreesToRadians(context.BeamPositioning.RefractedAngle);
            // Beam skew relative to the probe plus probe skew minus 90 degrees; relative 0 with
            // probe skew 90 gives 0 degrees and a cosine of 1, while probe skew 270 gives 180
            // degrees and -1, which reverses the surface direction.
            var beamSkewAngleInRad = AngleConversion.ConvertDegreesToRadians(context.BeamPositioning.SkewRelativeToProbe + _probePositioning.Skew.Value - 90);
            var refractedAngle = context.BeamPositioning.RefractedAngle;

            // The sine of the refracted angle takes the horizontal part of the path and the skew
            // cosine projects it; a 0.02 path at 45 degrees with factor 1 gives about 0.0141.
            var scanOrigin = ConvertToSoundPathDistance(gate.CscanWindow.StartInTime, refractedAngle) * Math.Sin(refractedAngleInRad) * Math.Cos(beamSkewAngleInRad);

            // SkewUtils.IsIndexAligned selects whether the window is measured from the index or
            // the scan offset.
            var surfaceStart = SkewUtils.IsIndexAligned(_probePositioning.Skew.Value) ? context.BeamPositioning.IndexOffsetRelativeToUniverse + scanOrigin : context.BeamPositioning.ScanOffsetRelativeToUniverse + scanOrigin;

            // Projected like the start, so End may lie before Start on the surface when a factor
            // is negative.
            var surfaceOffset = ConvertToSoundPathDistance(gate.CscanWindow.RangeInTime, refractedAngle) * Math.Sin(refractedAngleInRad) * Math.Cos(beamSkewAngleInRad);

            var surfaceEnd = surfaceStart + surfaceOffset;

            // Surface and depth are both in meters.
            return new AngleCorrectedPositionAccessor
            {
                Start = new AngleCorrectedPosition { Surface = (float)surfaceStart, Depth = (float)_millimetersToMetersConverter.Convert(depthStart) },
                End = new AngleCorrectedPosition { Surface = (float)surfaceEnd, Depth = (float)_millimetersToMetersConverter.Convert(depthEnd) }
            };
        }

        /// <summary>
        /// Returns the identifier of the context being the closest of a given point.
        /// </summary>
        /// <param name="point">The point to compare with the beam formation's context.s.</param>
        public int GetClosestContext(AngleCorrectedPosition point)
        {
            // With an empty cache the loop does not run and 0 is returned; strict less-than keeps
            // the first context met on a tie.
            int contextId = 0;
            double minDistance = double.MaxValue;

            // Reads only the cache, so positions date from the last rebuild or GetContextPosition
            // call.
            foreach (int id in _contextPositionCache.Keys)
            {
                double distance = GetPointToContextDistance(point, _contextPositionCache[id]);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    contextId = id;
                }
            }

            return contextId;
        }

        /// <summary>
        /// Forces the positioning provider to update its cache information, in case of modification.
        /// </summary>
        public void UpdateCache()
        {
            UpdateContextsAndAxes();
        }

        private void UpdateContextsAndAxes()
        {
            // The cache must be filled first, because the axes are computed from it.
            UpdateContextPositionCache();
            UpdateAxesFromCache();
        }

        /// <summary>
        /// Perpendicular distance from the point to the infinite line through Start and End, not to
        /// the segment; the two axis variables are the surface and depth differences. Start (0, 0),
        /// End (0, 0.01) and point (0.003, 0.005) give |0.01 * 0.003| / 0.01 = 0.003. When Start
        /// equals End the result is NaN or infinity, which never passes the less-than test in
        /// GetClosestContext.
        /// </summary>
        private static double GetPointToContextDistance(AngleCorrectedPosition point, AngleCorrectedPositionAccessor contextPosition)
        {
            // PointToDistance      = |El.y * O.x – El.x * O.y + C2.x * C1.y – C2.y * C1.x| / Sqrt(El.y² + El.x²)
            // where:   C1 = Start, C2 = End, El = Vector(C1, C2), O = Point(cscanOrigin, depth)
            var ellipseMinorAxis = contextPosition.End.Surface - contextPosition.Start.Surface;
            var ellipseMajorAxis = contextPosition.End.Depth - contextPosition.Start.Depth;
            return (Math.Abs(ellipseMajorAxis * point.Surface - ellipseMinorAxis * point.Depth + contextPosition.End.Surface * contextPosition.Start.Depth - contextPosition.End.Depth * contextPosition.Start.Surface) / Math.Sqrt(ellipseMajorAxis * ellipseMajorAxis + ellipseMinorAxis * ellipseMinorAxis));
        }

        private void UpdateContextPositionCache()
        {
            // Cleared first so contexts no longer in the collection drop out instead of keeping
            // stale entries.
            _contextPositionCache.Clear();
            foreach (var context in _beamCollections.Contexts.Values)
            {
                UpdateCachedContextPosition(context);
            }
        }

        private void UpdateCachedContextPosition(Context context)
        {
            // Only depths go through _millimetersToMetersConverter; surface values already come
            // out of ConvertToSoundPathDistance in meters.
            var depthStart = context.AscanWindow.ProgrammedStartInDepth.Value;
            var depthEnd = depthStart + context.AscanWindow.ProgrammedRangeInDepth.Value;

            var refractedAngleInRad = AngleConversion.ConvertDegreesToRadians(context.BeamPositioning.RefractedAngle);
            var beamSkewAngleInRad = AngleConversion.ConvertDegreesToRadians(context.BeamPositioning.SkewRelativeToProbe + _probePositioning.Skew.Value - 90);
            var refractedAngle = context.BeamPositioning.RefractedAngle;

            // The programmed A-scan start is a plain value in tenths of a nanosecond.
            var scanOrigin = ConvertToSoundPathDistance(context.AscanWindow.ProgrammedStartInTime, UnitType.TenthOfNanosecond, refractedAngle) * Math.Sin(refractedAngleInRad) * Math.Cos(beamSkewAngleInRad);

            var surfaceStart = SkewUtils.IsIndexAligned(_probePositioning.Skew.Value) ? context.BeamPositioning.IndexOffsetRelativeToUniverse + scanOrigin : context.BeamPositioning.ScanOffsetRelativeToUniverse + scanOrigin;

            var surfaceOffset = ConvertToSoundPathDistance(context.AscanWindow.ProgrammedRangeInTime, UnitType.TenthOfNanosecond, refractedAngle) * Math.Sin(refractedAngleInRad) * Math.Cos(beamSkewAngleInRad);

            var surfaceEnd = surfaceStart + surfaceOffset;

            // Keyed by the context ID cast to int; the double results are narrowed to float here.
            _contextPositionCache[(int)context.ID] = new AngleCorrectedPositionAccessor
            {
                Start = new AngleCorrectedPosition { Surface = (float)surfaceStart, Depth = (float)_millimetersToMetersConverter.Convert(depthStart) },
                End = new AngleCorrectedPosition { Surface = (float)surfaceEnd, Depth = (float)_millimetersToMetersConverter.Convert(depthEnd) }
            };
        }

        private void UpdateAxesFromCache()
        {
            // Enumerable.Min and Max throw on an empty sequence, so this guard is required.
            if (!_contextPositionCache.Any())
            {
                return;
            }
            UpdateBeamFormationAxis();
            UpdateUltrasoundAxis();
        }

        private void UpdateBeamFormationAxis()
        {
            // Both ends are compared because a negative projection factor can put End before
            // Start.
            float surfaceMinimum = _contextPositionCache.Values.Min(position => Math.Min(position.Start.Surface, position.End.Surface));
            float surfaceMaximum = _contextPositionCache.Values.Max(position => Math.Max(position.Start.Surface, position.End.Surface));
            _surfaceAxis.ResizeEnd(surfaceMinimum, surfaceMaximum);
        }

        private void UpdateUltrasoundAxis()
        {
            // Depth takes the minimum from Start and the maximum from End, as End is start plus
            // range.
            float depthMinimum = _contextPositionCache.Values.Min(position => position.Start.Depth);
            float depthMaximum = _contextPositionCache.Values.Max(position => position.End.Depth);
            _depthAxis.ResizeEnd(depthMinimum, depthMaximum);
        }

        /// <summary>
        /// Passes the observable's own unit, whereas the A-scan path supplies tenths of a
        /// nanosecond explicitly.
        /// </summary>
        private double ConvertToSoundPathDistance(IObservableValue<double> valueInTime, double refractedAngle)
        {
            return ConvertToSoundPathDistance(valueInTime.Value, valueInTime.Unit, refractedAngle);
        }

        /// <summary>
        /// Converts absolute time to a sound path using the current velocity, read on every call.
        /// The velocity, in m/s, is given as mm/s and the result taken in millimeters, which gives
        /// the path in meters.
        /// </summary>
        private double ConvertToSoundPathDistance(double valueInTime, UnitType unit, double refractedAngle)
        {
            // Input is tagged full path and output half path, with no angle correction on either
            // side.
            return ConversionUtils.Convert(valueInTime,
                                           unit,
                                           PathCorrectionType.Full,
                                           AngleCorrectionType.None,
                                           UnitType.Millimeter,
                                           PathCorrectionType.Half,
                                           AngleCorrectionType.None,
                                           _velocityAccessor(),
                                           UnitType.MillimeterPerSecond,
                                           refractedAngle,
                                           UnitType.Degree);
        }

        private void HandleBeamFormationChanged(object sender, EventArgs e)
        {
            // Rebuilt before the event so handlers read the new positions and axes.
            UpdateContextsAndAxes();
            FormationChanged?.Invoke(this, EventArgs.Empty);
        }

        private readonly IBeamsCollections _beamCollections;
        private readonly IProbePositioning _probePositioning;
        private readonly Func<double> _velocityAccessor;

        private readonly DiscreteAxis _surfaceAxis = new DiscreteAxis(UnitType.Meter);
        private readonly DiscreteAxis _depthAxis = new DiscreteAxis(UnitType.Meter);

        /// <summary>
        /// Written by UpdateCachedContextPosition; read by GetContextPosition, GetClosestContext
        /// and the axis updates.
        /// </summary>
        private readonly Dictionary<int, AngleCorrectedPositionAccessor> _contextPositionCache = new Dictionary<int, AngleCorrectedPositionAccessor>();
        private readonly UnitConverter<double> _millimetersToMetersConverter = new UnitConverter<double>(UnitType.Meter, UnitType.Millimeter);
    }
}
