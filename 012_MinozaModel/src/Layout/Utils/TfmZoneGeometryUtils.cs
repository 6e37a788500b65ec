using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using JetBrains.Annotations;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Specimen;
using Minoza.DataComponent.Extension;
using Math = System.Math;

namespace Minoza.Model.Layout.Utils
{
    /// <summary>
    /// A utilities class to assist with UI element geometry computations needed when TFM zones are used.
    /// </summary>
    public static class TfmZoneGeometryUtils
    {
        /// <summary>
        /// Get a volumetric point from the input axial position in inspection.geometry ratio
        /// </summary>
        /// <param name="specimen">The specimen to use</param>
        /// <param name="indexAxisStart">The position in meter of the start of the index axis</param>
        /// <param name="indexAxisEnd">The position in meter of the end of the index axis</param>
        /// <param name="depthAxisStart">The position in depth of the start of the axial axis</param>
        /// <param name="depthAxisEnd">The position in depth of the end of the axial axis</param>
        /// <param name="indexPosition">The position in index to get in meter</param>
        /// <param name="depthPosition">The position in depth to get in meter</param>
        /// <param name="indexOffset">Index offset within the TFM computation zone in meter</param>
        /// <returns>The volumetric point in inspection.geometry ratio</returns>
        public static TwoDimensionalPoint GetVolumetricPointInRatio([NotNull] ISpecimen specimen, double indexAxisStart, double indexAxisEnd, double depthAxisStart, double depthAxisEnd, double indexPosition, double depthPosition, double indexOffset)
        {
            // The list point carries the index position shifted by the zone offset, with depth as
            // its Z coordinate and X fixed at 0.
            Point listPoint = new Point(0, indexPosition+indexOffset, depthPosition);
            Point volumetricPoint = specimen.VolumetricPositionConverter.ConvertToVolumetricPoint(listPoint);
            double volumetricIndexPositionRatio = GetVolumetricIndexPositionRatio(volumetricPoint.Y, indexAxisStart, indexAxisEnd);
            double volumetricDepthRatio = GetVolumetricDepthPositionRatio(volumetricPoint.Z, depthAxisStart, depthAxisEnd);

            listPoint.Dispose();
            // The converter may return the same instance it was given; disposing it twice is
            // avoided by the reference check.
            if (!ReferenceEquals(listPoint, volumetricPoint))
            {
                volumetricPoint.Dispose();
            }

            return new TwoDimensionalPoint(volumetricIndexPositionRatio, volumetricDepthRatio);
        }

        /// <summary>Get the amount of depth points needed for a given axial projection depth value.</summary>
        /// <remarks>Need at least two depth points for this kind of access point: i.e. one at the start and one at the end.</remarks>
        /// <param name="zoneRange">The zone range of the parent geometry component of the segment.</param>
        /// <param name="segmentRange">The range of the segment.</param>
        /// <returns>The amount of depth points, at least one at the start and one at the end of the depth axis.</returns>
        public static int GetAxialDepthSegmentPointCount(double zoneRange, double segmentRange)
        {
            // The point count scales with the segment's share of the zone, at 100 points for a
            // full zone width, with a floor of 2 so both endpoints always exist. Example: a
            // segment one quarter of the zone gives 25 points. A zone range of zero gives infinity
            // or NaN before the cast.
            return Math.Max((int)Math.Round(Math.Abs(segmentRange) / zoneRange * 100), 2);
        }

        /// <summary>Calculate and get the position in 0-1 ratio of the index based on the zone limits.</summary>
        /// <param name="zone">The parent TFM completion zone of the point.</param>
        /// <param name="value">The position in the index axis in meters to calculate the ratio from.</param>
        /// <returns>The ratio of the position compared to the zone start and end.</returns>
        public static double GetVolumetricIndexPositionRatio(ITotalFocusingMethodComputationZone zone, double value)
        {
            return GetVolumetricIndexPositionRatio(value, zone.VolumetricIndexOffsetMinimum.Value, zone.VolumetricIndexOffsetMaximum.Value);
        }

        /// <summary>Calculate and get the position in 0-1 ratio of the index based on the zone limits.</summary>
        /// <param name="value">The position in the index axis in meters to calculate the ratio from.</param>
        /// <param name="indexAxisStart">The start position of the index.</param>
        /// <param name="indexAxisEnd">The end position of the index.</param>
        /// <returns>The ratio of the position compared to the zone start and end.</returns>
        public static double GetVolumetricIndexPositionRatio(double value, double indexAxisStart, double indexAxisEnd)
        {
            double indexRange = indexAxisEnd - indexAxisStart;

            // Returns 0 at the start and 1 at the end; values outside the axis fall outside 0 to
            // 1, and equal start and end divide by zero.
            return (value - indexAxisStart) / indexRange;
        }

        /// <summary>Calculate and get the position in 0-1 ratio of the depth based on the zone limits.</summary>
        /// <param name="zone">The parent TFM completion zone of the point.</param>
        /// <param name="value">The position in volumetric depth axis in meters to calculate the ratio from.</param>
        /// <returns>The ratio of the position compared to the zone start and end.</returns>
        public static double GetVolumetricDepthPositionRatio(ITotalFocusingMethodComputationZone zone, double value)
        {
            return GetVolumetricDepthPositionRatio(value, zone.VolumetricDepthOffsetMinimum.Value, zone.VolumetricDepthOffsetMaximum.Value);
        }

        /// <summary>Calculate and get the position in 0-1 ratio of the depth based on the zone limits.</summary>
        /// <param name="value">The position in the depth axis in meters to calculate the ratio from.</param>
        /// <param name="depthAxisStart">The start position of the volumetric depth.</param>
        /// <param name="depthAxisEnd">The end position of the volumetric depth.</param>
        /// <returns>The ratio of the position compared to the zone start and end.</returns>
        public static double GetVolumetricDepthPositionRatio(double value, double depthAxisStart, double depthAxisEnd)
        {
            double depthRange = depthAxisEnd - depthAxisStart;
            double depthRatio = (value - depthAxisStart) / depthRange;
            
            // Inverted so that the depth start maps to 1 and the depth end to 0; the ratio grows
            // in the opposite direction to depth.
            return 1 - depthRatio;
        }


        /// <summary>Calculate and get the position in 0-1 ratio of the index based on the zone limits.</summary>
        /// <param name="zone">The parent TFM completion zone of the point.</param>
        /// <param name="value">The position in the index axis in meters to calculate the ratio from.</param>
        /// <param name="range">The full length of the index axis in meters.</param>
        /// <returns>The ratio of the position compared to the zone start and end.</returns>
        public static double GetIndexPositionRatio(ITotalFocusingMethodComputationZone zone, double value, double range)
        {
            //PRQA S 2267 equations are easier to understand when initial position substracted
            return (value - zone.IndexOffsetMinimum.Value) / range;
        }

        /// <summary>Calculate and get the position in 0-1 ratio of the depth based on the zone limits.</summary>
        /// <param name="zone">The parent TFM completion zone of the point.</param>
        /// <param name="value">The position in the depth axis in meters to calculate the ratio from.</param>
        /// <param name="range">The full length of the depth axis in meters.</param>
        /// <returns>The ratio of the position compared to the zone start and end.</returns>
        public static double GetDepthPositionRatio(ITotalFocusingMethodComputationZone zone, double value, double range)
        {
            //PRQA S 2267 equations are easier to understand when initial position substracted
            return 1.0 - (value - zone.DepthOffsetMinimum.Value) / range;
        }

        /// <summary>Calculate and create the segment of the axial depth and add it to the polygon</summary>
        /// <param name="indexStart">The start position of the axial depth.</param>
        /// <param name="indexEnd">The end position of the axial depth.</param>
        /// <param name="depth">The coordinates of the end of the axial depth axis.</param>
        /// <param name="specimen">The specimen containing the desired TFM completion zone.</param>
        /// <param name="zone">The parent TFM completion zone of the point.</param>
        /// <param name="indexAxisStart">The position in boundaries of the start of the index axis</param>
        /// <param name="indexAxisEnd">The position in boundaries of the end of the index axis</param>
        /// <param name="depthAxisStart">The position in boundaries of the start of the axial axis</param>
        /// <param name="depthAxisEnd">The position in boundaries of the end of the axial axis</param>
        /// <param name="polygon">The polygon to add the segment to.</param>
        /// <param name="indexOffset">The index offset within the TFM computation zone.</param>
        public static void CreateAxialDepthSegment(double indexStart, double indexEnd, double depth, [NotNull] ISpecimen specimen,
            [NotNull] ITotalFocusingMethodComputationZone zone, double indexAxisStart, double indexAxisEnd, double depthAxisStart, double depthAxisEnd, [NotNull] TwoDimensionalPolygon polygon, double indexOffset = 0)
        {
            CreateAxialDepthSegment(indexStart, indexEnd, depth, specimen, zone, indexAxisStart, indexAxisEnd, depthAxisStart, depthAxisEnd,
                indexOffset, point => polygon.AddLinePoint(point));
        }

        /// <summary>Get the volume depth segment of the TFM Chart as points from the start to the end.</summary>
        /// <param name="indexStart">The position in meter of the start of the axial depth.</param>
        /// <param name="indexEnd">The position in meter of the end of the axial depth.</param>
        /// <param name="depth">The coordinates of the end of the axial depth axis.</param>
        /// <param name="specimen">The specimen containing the desired TFM completion zone.</param>
        /// <param name="zone">The parent TFM completion zone of the point.</param>
        /// <param name="indexAxisStart">The position in meter of the start of the index axis</param>
        /// <param name="indexAxisEnd">The position in meter of the end of the index axis</param>
        /// <param name="depthAxisStart">The position in meter of the start of the axial axis</param>
        /// <param name="depthAxisEnd">The position in meter of the end of the axial axis</param>
        /// <param name="indexOffset">Index offset within the TFM computation zone</param>
        /// <param name="points">The point collection to add the segment to. It can have an existing count of points</param>
        /// <remarks>Using a parameter list to avoid allocation during the TFM refresh</remarks>
        internal static void UpdateAxialDepthSegment(double indexStart, double indexEnd, double depth, [NotNull] ISpecimen specimen, 
            [NotNull] ITotalFocusingMethodComputationZone zone, double indexAxisStart, double indexAxisEnd, double depthAxisStart, double depthAxisEnd, double indexOffset, List<TwoDimensionalPoint> points)
        {
            double indexRange = indexEnd - indexStart;
            double zoneIndexRange = zone.IndexOffsetMaximum.Value - zone.IndexOffsetMinimum.Value;
            int depthPointCount = GetAxialDepthSegmentPointCount(zoneIndexRange, indexRange);

            // GetAxialDepthSegmentPointCount never returns less than 2, so this guard only matters
            // if that floor changes.
            if (depthPointCount < 2) //PRQA S 3358 #needed
            {
                throw new ArgumentException("Need at least two points to create the depth segments");
            }

            int depthPointCountMinusOne = depthPointCount - 1;
            double segmentDepthStep = indexRange / depthPointCountMinusOne;

            // The list is resized in place and its slots overwritten, so a reused list does not
            // allocate on each refresh.
            points.Resize(depthPointCount);
            // the first point is at the total focusing method zone Axial Depth Offset Minimum.
            points[0] = GetVolumetricPointInRatio(specimen, indexAxisStart, indexAxisEnd, depthAxisStart, depthAxisEnd, indexStart, depth, indexOffset);

            // The middle points are evenly spaced; the endpoints are computed from indexStart and
            // indexEnd directly rather than by stepping, so accumulated rounding cannot shift
            // them.
            for (int pointIndex = 1; pointIndex < depthPointCountMinusOne; pointIndex++) //PRQA S 3238 # for readability.
            {
                double pointIndexPosition = indexStart + pointIndex * segmentDepthStep;
                TwoDimensionalPoint linePoint =  GetVolumetricPointInRatio(specimen, indexAxisStart, indexAxisEnd, depthAxisStart, depthAxisEnd, pointIndexPosition, depth, indexOffset);
                points[pointIndex] = linePoint;
            }

            // the last point is at the total focusing method zone index Offset Maximum.
            points[depthPointCountMinusOne] = GetVolumetricPointInRatio(specimen, indexAxisStart, indexAxisEnd, depthAxisStart, depthAxisEnd, indexEnd, depth, indexOffset);
        }

        /// <summary>Calculate and get the volume depth segment of the TFM Chart as points from the start to the end.</summary>
        /// <remarks>Delegate is used to avoid creating a list of points (reduce GC contention)</remarks>
        private static void CreateAxialDepthSegment(double indexStart, double indexEnd, double depth, [NotNull] ISpecimen specimen, [NotNull] ITotalFocusingMethodComputationZone zone, double indexAxisStart, double indexAxisEnd, double depthAxisStart, double depthAxisEnd, double indexOffset, [NotNull] Action<TwoDimensionalPoint> addPointDelegate)
        {
            double indexRange = indexEnd - indexStart;
            double zoneIndexRange = zone.IndexOffsetMaximum.Value - zone.IndexOffsetMinimum.Value;
            int depthPointCount = GetAxialDepthSegmentPointCount(zoneIndexRange, indexRange);

            // With the floor of 2 in the point count this early return is not reached; at 2 points
            // only the endpoints are added.
            if (depthPointCount <= 1)
            {
                return;
            }

            double segmentDepthStep = indexRange / (depthPointCount - 1);
            
            // the first point is at the total focusing method zone Axial Depth Offset Minimum.
            TwoDimensionalPoint firstPoint = GetVolumetricPointInRatio(specimen, indexAxisStart, indexAxisEnd, depthAxisStart, depthAxisEnd, indexStart, depth, indexOffset);
            addPointDelegate(firstPoint);

            for (int pointIndex = 1; pointIndex < depthPointCount - 1; pointIndex++) //PRQA S 3238 # for readability.
            {
                double pointIndexPosition = indexStart + pointIndex * segmentDepthStep;
                TwoDimensionalPoint linePoint = GetVolumetricPointInRatio(specimen, indexAxisStart, indexAxisEnd, depthAxisStart, depthAxisEnd, pointIndexPosition, depth, indexOffset);
                addPointDelegate(linePoint);
            }

            // the last point is at the total focusing method zone index Offset Maximum.
            TwoDimensionalPoint lastPoint = GetVolumetricPointInRatio(specimen, indexAxisStart, indexAxisEnd, depthAxisStart, depthAxisEnd, indexEnd, depth, indexOffset);
            addPointDelegate(lastPoint);
        }
    }
}
