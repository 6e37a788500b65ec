using BaseUtil.Net.Data;
using Minoza.Model.Data;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Represents the ultrasound echo signal data amplitude (Y axis), its position among the inspection surface and in the depth (X and Z axis), the surface or depth angle correction level that was applied and if the echo signal contains an error.
    /// </summary>
    public interface IAScan : IAScan<Positions>, IUltrasoundData
    {
        /// <summary>
        /// How the amplitude has been position corrected
        /// </summary>
        UltrasoundPositionCorrectionLevel CorrectionLevel { get; }

        /// <summary>
        /// Axis to read amplitude data
        /// </summary>
        IReadOnlyAxis AmplitudeAxis { get; }

        /// <summary>
        /// Refracted angle
        /// </summary>
        double RefractedAngle { get; }

        /// <summary>
        /// Skew angle
        /// </summary>
        double SkewAngle { get; }

        /// <summary>
        /// Axis to read sound path time data
        /// </summary>
        IReadOnlyAxis SoundPathTimeAxis { get; }

        /// <summary>
        /// Axis to read half path time data
        /// </summary>
        IReadOnlyAxis HalfPathDistanceAxis { get; }

        /// <summary>
        /// Accessor to read sound path half-path and time
        /// </summary>
        IPositionAccessor<SoundPathPosition> SoundPathPositionAccessor { get; }

        /// <summary>
        /// Axis to read figured position data
        /// </summary>
        IReadOnlyAxis AngleCorrectedDepthAxis { get; }

        /// <summary>
        /// Axis to read surface position data
        /// </summary>
        IReadOnlyAxis AngleCorrectedSurfaceAxis { get; }

        /// <summary>
        /// Accessor to read angle corrected position
        /// </summary>
        IPositionAccessor<AngleCorrectedPosition> AngleCorrectedPositionAccessor { get; }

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
        /// Points with more than one leg are volume points
        /// </summary>
        IReadOnlyList<IAScanLeg> VolumetricLegs { get; }
    }
}
