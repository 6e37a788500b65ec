/*
 * Caches, for each context ID, the start and end volume positions of every ray-tracing leg, and
 * sizes the index and depth axes to cover all cached legs. Queries use these data to return a
 * context's legs, the parts of its legs that fall inside a gate's C-scan depth window, and the
 * context whose legs lie nearest a point. The cache must be rebuilt before the axes because the
 * axes are read from it. When the ray-tracing lines collection changes, both are rebuilt and
 * FormationChanged is raised. If the probe skew is not index-aligned, the cache is left empty and
 * the axes keep their previous range.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Data;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data;
using VolumePosition = Minoza.BusinessCore.Data.VolumePosition;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Utils;
using Minoza.Model.Data;

namespace Minoza.BusinessCore
{
    internal class VolumeCorrectedBeamFormationPositioningProvider : IVolumeCorrectedBeamFormationPositioningProvider
    {
        private readonly IBeamsCollections _beamCollections;
        private readonly IProbePositioning _probePositioning;

        private readonly DiscreteAxis _volumetricIndexAxis = new DiscreteAxis(UnitType.Millimeter);
        private readonly DiscreteAxis _volumetricDepthAxis = new DiscreteAxis(UnitType.Millimeter);

        /// <summary>
        /// Each value is a list of start/end copies of the context's legs, in ray-tracing order.
        /// </summary>
        private readonly Dictionary<int, List<VolumePositionAccessor>> _contextPositionCache =
            new Dictionary<int, List<VolumePositionAccessor>>();

        private readonly UnitConverter<double> _millimetersToMetersConverter =
            new UnitConverter<double>(UnitType.Millimeter, UnitType.Meter);

        public IReadOnlyAxis VolumetricIndexAxis => _volumetricIndexAxis;
        public IReadOnlyAxis VolumetricDepthAxis => _volumetricDepthAxis;
        public event EventHandler FormationChanged;

        public VolumeCorrectedBeamFormationPositioningProvider(IBeamsCollections beamCollections,
            IProbePositioning probePositioning)
        {
            if (beamCollections == null)
                throw new ArgumentNullException(nameof(beamCollections));
            if (probePositioning == null)
                throw new ArgumentNullException(nameof(probePositioning));

            _beamCollections = beamCollections;
            _probePositioning = probePositioning;

            // Builds the cache first because sizing the axes reads from it.
            UpdateContextPositionCache();
            UpdateAxesFromCache();

            _beamCollections.RayTracingAccessor.Lines.CollectionChanged
                += HandleRayTracingAccessorLinesCollectionChanged;
        }

        public IReadOnlyList<IPositionAccessor<VolumePosition>> GetContextPositions(int contextId)
        {
            // Rebuilds this one context from the current lines on every call, even when the skew
            // is not index-aligned, so the indexer below finds an entry.
            UpdateCachedContextPosition(contextId);
            return _contextPositionCache[contextId];
        }

        public IReadOnlyList<IPositionAccessor<VolumePosition>> GetContextGatePositions(int contextId, int gateId)
        {
            // First throws InvalidOperationException when the context has no gate with this ID.
            var gate = _beamCollections.Contexts[(uint)contextId].Gates.First(g => (int)g.ID == gateId);
            var legs = _beamCollections.RayTracingAccessor.Lines[contextId];

            // The window start is converted from millimetres to metres before it is compared with
            // the accumulated leg depths.
            var startWindowInMeter = _millimetersToMetersConverter.Convert(gate.CscanWindow.StartInDepth.Value);
            var startLegFoundSuccessfully = TryGetVolumePositionAtDepth(legs, startWindowInMeter, legs.Count,
                out var startLeg,
                out var startPosition);
            if (!startLegFoundSuccessfully)
                startLeg = null;

            // The window end is the start plus the range, converted the same way.
            var endWindowInMeter =
                _millimetersToMetersConverter.Convert(gate.CscanWindow.StartInDepth.Value +
                                                      gate.CscanWindow.RangeInDepth.Value);
            var endLegFoundSuccessfully =
                TryGetVolumePositionAtDepth(legs, endWindowInMeter, legs.Count, out var endLeg, out var endPosition);
            if (!endLegFoundSuccessfully)
                endLeg = null;

            // Legs before the start leg are skipped. The start leg runs from the start position to
            // its own end, and later legs are added whole. The end leg stops at the end position
            // and ends the loop. For example, with leg depths of 10 and 20 and a window from 5 to
            // 25, the result is [5 → end of leg 1, start of leg 2 → 15 into leg 2]. If no start
            // leg is found, nothing is added.
            var result = new List<VolumePositionAccessor>();
            var firstLegMet = false;
            foreach (var leg in legs)
            {
                // A window that starts and ends inside the same leg gives a single piece.
                if (leg == startLeg && leg == endLeg)
                {
                    result.Add(new VolumePositionAccessor { Start = startPosition, End = endPosition });
                    break;
                }

                if (startLeg != null && leg == startLeg)
                {
                    result.Add(new VolumePositionAccessor { Start = startPosition, End = leg.End });
                    firstLegMet = true;
                }
                else if (endLeg != null && leg == endLeg)
                {
                    result.Add(new VolumePositionAccessor { Start = leg.Start, End = endPosition });
                    break;
                }
                else if (firstLegMet)
                {
                    result.Add(new VolumePositionAccessor { Start = leg.Start, End = leg.End });
                }
            }

            return result;
        }

        /// <summary>
        /// Walks at most legQuantity legs and adds up the absolute depth change of each. The first
        /// leg at which the running total reaches the requested depth is returned, with a position
        /// interpolated along it from its start.
        /// </summary>
        public static bool TryGetVolumePositionAtDepth(IEnumerable<IAScanLeg> legs, double depth, int legQuantity,
            out IAScanLeg matchingLeg, out VolumePosition position)
        {
            var currentDepth = 0.0;
            var i = 0;
            foreach (var leg in legs)
            {
                i += 1;
                if (i > legQuantity)
                    break;
                var legDepth = leg.End.Depth - leg.Start.Depth;
                // Legs with no depth change add nothing and are never matched.
                if (Comparison.AreApproximatelyEqual(legDepth, 0))
                    continue;
                currentDepth += Math.Abs(legDepth);
                // Uses < so that a depth exactly at a leg's end matches that leg, not the next
                // one.
                if (currentDepth < depth)
                    continue;

                matchingLeg = leg;
                double extensionInIndex;
                double extensionInScan;
                double extensionInDepth;
                // For a leg going down, the depth extension is the leg's depth minus the
                // overshoot. For a leg of depth 10, a total of 10 and a request of 4, the
                // extension is 4. The horizontal reach is that extension times tan(refracted
                // angle), split between index (cos) and scan (−sin) by skew − 90. At 45°
                // refraction and a skew of 90, that gives index +4 and scan 0.
                if (legDepth >= 0)
                {
                    extensionInDepth = legDepth - (currentDepth - depth);
                    extensionInIndex = extensionInDepth * Math.Tan(AngleConversion.ConvertDegreesToRadians(leg.RefractedAngle)) *
                                       Math.Cos(AngleConversion.ConvertDegreesToRadians(leg.SkewAngle - 90));
                    extensionInScan = -extensionInDepth *
                                      Math.Tan(AngleConversion.ConvertDegreesToRadians(leg.RefractedAngle)) *
                                      Math.Sin(AngleConversion.ConvertDegreesToRadians(leg.SkewAngle - 90));
                }
                else
                {
                    // For a leg going up, the extension is negative, and its absolute value is
                    // used with the refracted angle shifted by 90°.
                    extensionInDepth = legDepth + (currentDepth - depth);
                    extensionInIndex = Math.Abs(extensionInDepth) *
                                       Math.Tan(AngleConversion.ConvertDegreesToRadians(leg.RefractedAngle - 90)) *
                                       Math.Cos(AngleConversion.ConvertDegreesToRadians(leg.SkewAngle - 90));
                    extensionInScan = -Math.Abs(extensionInDepth) *
                                      Math.Tan(AngleConversion.ConvertDegreesToRadians(leg.RefractedAngle - 90)) *
                                      Math.Sin(AngleConversion.ConvertDegreesToRadians(leg.SkewAngle - 90));
                }

                // The horizontal extensions are reversed when the leg's depth change and its
                // refracted angle have opposite signs and the angle is below 90°.
                if (legDepth * leg.RefractedAngle < 0 && leg.RefractedAngle < 90)
                {
                    extensionInIndex = -extensionInIndex;
                    extensionInScan = -extensionInScan;
                }

                position = new VolumePosition
                {
                    Index = leg.Start.Index + (float)extensionInIndex,
                    Scan = leg.Start.Scan + (float)extensionInScan,
                    Depth = leg.Start.Depth + (float)extensionInDepth
                };
                return true;
            }

            // Reached when the requested depth lies beyond the walked legs or beyond legQuantity;
            // the outputs are null and default.
            matchingLeg = null;
            position = default;
            return false;
        }

        /// <summary>
        /// Returns the ID of the context owning the cached leg whose line passes nearest the point,
        /// taking the first on ties; an empty cache returns 0.
        /// </summary>
        public int GetClosestContext(VolumePosition point)
        {
            var closestContextId = 0;
            var minimalDistance = double.MaxValue;
            foreach (var contextPosition in _contextPositionCache.Keys)
            {
                foreach (var legPosition in _contextPositionCache[contextPosition])
                {
                    var distanceToLeg = GetPointToLegDistance(point, legPosition);
                    // A NaN distance fails the < test too, so such a leg is never picked.
                    if (!(distanceToLeg < minimalDistance))
                        continue;

                    minimalDistance = distanceToLeg;
                    closestContextId = contextPosition;
                }
            }

            return closestContextId;
        }

        /// <summary>
        /// Perpendicular distance from the point to the infinite line through the leg, in the
        /// index/depth plane only; scan is ignored. For a leg from (0, 0) to (0, 10) and a point at
        /// index 3, depth 5, the result is |10 × 3| / 10 = 3.
        /// </summary>
        private static double GetPointToLegDistance(VolumePosition point, VolumePositionAccessor legPosition)
        {
            var da = legPosition.End.Index - legPosition.Start.Index;
            var db = legPosition.End.Depth - legPosition.Start.Depth;
            return Math.Abs(db * point.Index - da * point.Depth + legPosition.End.Index * legPosition.Start.Depth -
                            legPosition.End.Depth * legPosition.Start.Index) / Math.Sqrt(db * db + da * da);
        }

        private void UpdateContextPositionCache()
        {
            // Cleared first, so a skew that is not index-aligned leaves no contexts cached.
            _contextPositionCache.Clear();
            var skew = _probePositioning.Skew.Value;
            if (!SkewUtils.IsIndexAligned(skew))
                return;

            foreach (var context in _beamCollections.Contexts.Values)
                UpdateCachedContextPosition((int)context.ID);
        }

        private void UpdateCachedContextPosition(int contextId)
        {
            var newPositions = new List<VolumePositionAccessor>();
            foreach (var leg in _beamCollections.RayTracingAccessor.Lines[contextId])
                newPositions.Add(new VolumePositionAccessor { Start = leg.Start, End = leg.End });

            _contextPositionCache[contextId] = newPositions;
        }

        private void UpdateAxesFromCache()
        {
            var skew = _probePositioning.Skew.Value;
            if (!SkewUtils.IsIndexAligned(skew))
                return;

            // Stops before Min and Max, which throw on an empty sequence; the axes then keep their
            // previous range.
            if (!_contextPositionCache.Values.SelectMany(l => l).Any())
                return;

            UpdateVolumetricIndexAxis();
            UpdateVolumetricDepthAxis();
        }

        private void UpdateVolumetricIndexAxis()
        {
            // The lower bound uses the legs' start index and the upper bound their end index.
            var minimumIndex = _contextPositionCache.Values.SelectMany(l => l)
                .Min(position => position.Start.Index);
            var maximumIndex = _contextPositionCache.Values.SelectMany(l => l)
                .Max(position => position.End.Index);

            _volumetricIndexAxis.Resize(minimumIndex, maximumIndex);
        }

        private void UpdateVolumetricDepthAxis()
        {
            // The same rule applies to depth: the minimum of start depths and the maximum of end
            // depths.
            var minimumDepth = _contextPositionCache.Values.SelectMany(l => l)
                .Min(position => position.Start.Depth);
            var maximumDepth = _contextPositionCache.Values.SelectMany(l => l)
                .Max(position => position.End.Depth);

            _volumetricDepthAxis.Resize(minimumDepth, maximumDepth);
        }

        private void HandleRayTracingAccessorLinesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change in the lines rebuilds every context, whatever the change kind, before
            // listeners are told.
            UpdateContextPositionCache();
            UpdateAxesFromCache();

            FormationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
