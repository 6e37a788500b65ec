using BaseUtil.Net.Data;
using Minoza.BusinessCore.Data;
using System.Collections.Generic;
using UltrasoundFoundation.Data;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Contains one ascan image
    /// </summary>
    public interface IAScanFormation : IUltrasoundData, IReadOnlyDataCollection<uint, IAScan>
    {
        /// <summary>
        /// Amplitude axis, including calibrated corrections
        /// </summary>
        IReadOnlyAxis AmplitudeAxis { get; }

        /// <summary>
        /// Axis of position in the time of the sound path
        /// </summary>
        IReadOnlyAxis SoundPathTimeAxis { get; }

        /// <summary>
        /// Axis of position of the half-path of the amplitude
        /// relative to the linear refracted angle law
        /// </summary>
        IReadOnlyAxis HalfPathDistanceAxis { get; }

        /// <summary>
        /// Axis for angle corrected depth position
        /// </summary>
        IReadOnlyAxis AngleCorrectedDepthAxis { get; }

        /// <summary>
        /// Axis for angle corrected surface position
        /// </summary>
        IReadOnlyAxis AngleCorrectedSurfaceAxis { get; }

        /// <summary>
        /// Axis of scan position
        /// </summary>
        IReadOnlyAxis VolumeScanAxis { get; }

        /// <summary>
        /// Axis of index position
        /// </summary>
        IReadOnlyAxis VolumeIndexAxis { get; }

        /// <summary>
        /// Axis of depth position
        /// </summary>
        IReadOnlyAxis VolumeDepthAxis { get; }

        /// <summary>
        /// Group data ID according to hardware specifications
        /// </summary>
        int GroupDataID { get; }

        /// <summary>
        /// Total point quantity
        /// </summary>
        int TotalPointQuantity { get; }

        /// <summary>
        /// Creates the corresponding amplitude accessor.
        /// </summary>
        IReadOnlyDictionary<uint, IAScanAmplitudeAccessor> CreateAmplitudeAccessor(float[] amplitudes);

        /// <summary>
        /// Checks if two ascan formations are compatible with one another
        /// </summary>
        bool IsCompatible(IAScanFormation other);
    }
}
