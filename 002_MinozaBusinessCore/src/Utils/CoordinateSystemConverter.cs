using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Data;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using Point = FoundationCLI.Geometry3D.Point;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Places points given in a probe's own frame (X along the primary axis, Y along the secondary
    /// axis, Z the depth, in meters) into the part's volume (scan, index, depth), using the probe's
    /// offsets and the skew last set for that probe. The rotation is the one of
    /// <see cref="FocalLaws.BeamOffsetCalculator"/>.
    /// </summary>
    public static class CoordinateSystemConverter
    {
        private static readonly object Lock = new object();
        private static readonly Dictionary<ProbeAssemblyIdentifier, ProbeSkewAngle> ProbeSkewAngles = new Dictionary<ProbeAssemblyIdentifier, ProbeSkewAngle>();

        /// <summary>
        /// Records the skew of a probe; a probe never set is at skew 0.
        /// </summary>
        public static void SetProbeSkewAngle(ProbeAssemblyIdentifier probeId, ProbeSkewAngle skewAngle)
        {
            lock (Lock)
            {
                ProbeSkewAngles[probeId] = skewAngle;
            }
        }

        /// <summary>
        /// Position on a plate: the point is rotated by the probe skew and moved by the probe offsets.
        /// </summary>
        public static VolumePosition ToPlanarVolumePosition(double scanOffset, double indexOffset, Point point, ProbeAssemblyIdentifier probeId)
        {
            Rotate(point, probeId, out double scan, out double index);
            return new VolumePosition
            {
                Scan = (float)(scanOffset + scan),
                Index = (float)(indexOffset + index),
                Depth = (float)point.Z,
            };
        }

        /// <summary>
        /// Position in a pipe scanned along its axis: the index axis runs around the pipe, measured as
        /// the arc length on the outer surface, and the depth is taken from the outer surface toward
        /// the pipe center.
        /// </summary>
        /// <param name="pipeOuterRadius">Outer radius in millimeters.</param>
        public static VolumePosition ToAodVolumePosition(double scanOffset, double indexOffset, Point point, double pipeOuterRadius, ProbeAssemblyIdentifier probeId)
        {
            Rotate(point, probeId, out double scan, out double index);
            ToCylinder(index, point.Z, pipeOuterRadius, out double arc, out double depth);
            return new VolumePosition
            {
                Scan = (float)(scanOffset + scan),
                Index = (float)(indexOffset + arc),
                Depth = (float)depth,
            };
        }

        /// <summary>
        /// Position in a pipe scanned around its circumference: the scan axis runs around the pipe,
        /// measured as the arc length on the outer surface, and the depth is taken from the outer
        /// surface toward the pipe center.
        /// </summary>
        /// <param name="pipeOuterRadius">Outer radius in millimeters.</param>
        public static VolumePosition ToCodVolumePosition(double scanOffset, double indexOffset, Point point, double pipeOuterRadius, ProbeAssemblyIdentifier probeId)
        {
            Rotate(point, probeId, out double scan, out double index);
            ToCylinder(scan, point.Z, pipeOuterRadius, out double arc, out double depth);
            return new VolumePosition
            {
                Scan = (float)(scanOffset + arc),
                Index = (float)(indexOffset + index),
                Depth = (float)depth,
            };
        }

        private static void Rotate(Point point, ProbeAssemblyIdentifier probeId, out double scan, out double index)
        {
            ProbeSkewAngle skew;
            lock (Lock)
            {
                if (!ProbeSkewAngles.TryGetValue(probeId, out skew))
                {
                    skew = ProbeSkewAngle.Skew0;
                }
            }

            double skewInRadians = AngleConversion.ConvertDegreesToRadians((int)skew);
            scan = Math.Cos(skewInRadians) * point.X - Math.Sin(skewInRadians) * point.Y;
            index = Math.Sin(skewInRadians) * point.X + Math.Cos(skewInRadians) * point.Y;
        }

        /// <summary>
        /// A point at <paramref name="across"/> from the probe, across the pipe axis, and at
        /// <paramref name="depth"/> below the probe on a pipe of the given outer radius: gives the arc
        /// length on the outer surface up to the point's radius and the depth along that radius.
        /// </summary>
        private static void ToCylinder(double across, double depth, double pipeOuterRadiusInMillimeter, out double arc, out double radialDepth)
        {
            double radius = pipeOuterRadiusInMillimeter / 1000.0;
            double fromCenter = radius - depth;
            double angle = Math.Atan2(across, fromCenter);
            arc = radius * angle;
            radialDepth = radius - Math.Sqrt(across * across + fromCenter * fromCenter);
        }
    }
}
