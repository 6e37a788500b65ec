/*
 * Collection of A-scans keyed by uint, with shared axes for amplitude, sound path, angle-corrected
 * and volumetric coordinates, plus a group data id and compatibility checks.
 */
using System.Collections.Generic;
using BaseUtil.Net.Data;
using UltrasoundFoundation.Data;

namespace Minoza.BusinessCore.Data
{
    public interface IAScanFormation : IUltrasoundData, IReadOnlyDataCollection<uint, IAScan>
    {
        IReadOnlyAxis AmplitudeAxis { get; }
        IReadOnlyAxis SoundPathTimeAxis { get; }
        IReadOnlyAxis HalfPathDistanceAxis { get; }
        IReadOnlyAxis AngleCorrectedDepthAxis { get; }
        IReadOnlyAxis AngleCorrectedSurfaceAxis { get; }
        IReadOnlyAxis VolumeScanAxis { get; }
        IReadOnlyAxis VolumeIndexAxis { get; }
        IReadOnlyAxis VolumeDepthAxis { get; }
        int GroupDataID { get; }

        /// <summary>
        /// Returns the sum of the point count of every Ascan contained in the formation.
        /// </summary>
        int TotalPointQuantity { get; }

        /// <summary>
        /// Maps one flat amplitude array to an IAScanAmplitudeAccessor for each uint key, so one
        /// array serves every A-scan in the formation.
        /// </summary>
        IReadOnlyDictionary<uint, IAScanAmplitudeAccessor> CreateAmplitudeAccessor(float[] amplitudes);

        bool IsCompatible(IAScanFormation other);
    }
}
