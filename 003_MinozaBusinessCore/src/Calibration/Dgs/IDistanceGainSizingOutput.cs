using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration.Dgs
{
    /// <summary>
    /// Per-context result of a distance-gain sizing calculation.
    /// </summary>
    public interface IDistanceGainSizingOutput
    {
        /// <summary>
        /// Get the curve corrected by the New calculated gain.
        /// </summary>
        IReadOnlyList<IReadOnlySizingPoint> Curve { get; }

        /// <summary>
        /// Get the correction curve that needs to be applied to convert the initial sensitivity.
        /// </summary>
        IReadOnlyList<float> YCorrection { get; }

        /// <summary>
        /// New calculated gain
        /// </summary>
        double NewGain { get; }

        double CalibrationBlockSensitivityAtNearFieldIndB { get; }

        double EffectiveRegistrationLevelRatio { get; }

        double DeltaVIndB { get; }

        double SensitivityAtActualDepthOnSpecimenIndB { get; }

        double SensitivityIndB { get; }

        double SpecimenEffectiveAttenuationIndBPerMeter { get; }

        double SpecimenNearFieldInMeter { get; }

        double SpecimenWedgeEquivalentHalfPathInMeter { get; }

        /// <summary>
        /// Get the overall status of the outputs. The output with the worst status is return.
        /// </summary>
        DistanceGainSizingStatus Status { get; }

        /// <summary>
        /// Says which context this output belongs to.
        /// </summary>
        uint ContextIndex { get; }

        /// <summary>
        /// Check if there were an error in the calibration result and print it if debug is true.
        /// </summary>
        /// <returns>True if there is an error false otherwise.</returns>
        bool HasError();

        /// <summary>
        /// Take into consideration the current context output.
        /// </summary>
        void Accept();

        /// <summary>
        /// Reset the provide result.
        /// </summary>
        void Reset();

        /// <summary>
        /// Curve points given on a full path time scale, while Curve holds the corrected points.
        /// </summary>
        IEnumerable<IReadOnlySizingPoint> FullPathTimeCurve();
    }
}
