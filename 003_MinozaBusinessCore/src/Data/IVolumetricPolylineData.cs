/*
 * Declares read-only contracts for amplitude data laid out along volumetric polylines. A single
 * polyline exposes amplitude, scan, index and depth axes, its amplitude and position lists, and
 * its line segments. A collection groups these polylines under uint keys and shares one set of
 * axes and a total point count. The amplitude accessor combines a whole-polyline accessor with one
 * accessor per line segment.
 */
using BaseUtil.Net.Data;
using FoundationCLI.Geometry3D;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    public interface IVolumetricPolylineData : IAScan<VolumePosition>, IUltrasoundData
    {
        IReadOnlyAxis AmplitudeAxis { get; }
        IReadOnlyAxis ScanAxis { get; }
        IReadOnlyAxis IndexAxis { get; }
        IReadOnlyAxis DepthAxis { get; }
        IReadOnlyList<float> Amplitudes { get; }
        IReadOnlyList<VolumePosition> Positions { get; }
        IReadOnlyList<IPartitionedLineSegment> LineSegments { get; }
    }

    public interface IVolumetricPolylineDataAmplitudeAccessor : IRelativeAmplitudeAccessor, IEnumerable<float>
    {
        IReadOnlyList<IRelativeAmplitudeAccessor> LineSegments { get; }
    }

    public interface IVolumetricPolylineDataCollection : IUltrasoundData, UltrasoundFoundation.Data.IReadOnlyDataCollection<uint, IVolumetricPolylineData>
    {
        int GroupDataID { get; }

        IReadOnlyAxis AmplitudeAxis { get; }
        IReadOnlyAxis ScanAxis { get; }
        IReadOnlyAxis IndexAxis { get; }
        IReadOnlyAxis DepthAxis { get; }
        int TotalPointQuantity { get; }

        IVolumetricPolylineData GetVolumetricPolylineDataAtPoint(Point volumetricPointAtSurface);

        /// <summary>
        /// Takes a caller-supplied amplitude array and returns a uint-keyed map of polyline
        /// amplitude accessors built over it.
        /// </summary>
        IReadOnlyDictionary<uint, IVolumetricPolylineDataAmplitudeAccessor> CreateAmplitudeAccessor(float[] amplitudes);

        bool IsCompatible(IVolumetricPolylineDataCollection other);
    }
}
