namespace Minoza.Model.UltrasoundTechnology.Sizing.Dgs
{
    using System;
    using System.Collections.Generic;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.Model.UltrasoundTechnology.Calibration;

    /// <summary>
    /// Interface to manage DGS curve editor.
    /// </summary>
    public interface IDgsEditor : IDisposable
    {
        /// <summary>
        /// Occurs when the configured gain is superior to instrument gain maximum + DeltaVk + DeltaVt.
        /// </summary>
        event Action GainMaximumExceeded;

        /// <summary>
        /// Occurs when the last calibration was not performed.
        /// </summary>
        event Action CalibrationFailed;

        /// <summary>
        /// Gets reflector type setting object.
        /// </summary>
        IChoiceProperty<DistanceGainSizingReflectorType> ReflectorType
        {
            // The reflector type decides which echo inputs to CalculateDgs matter.
            get;
        }

        /// <summary>
        /// Gets reflector diameter setting object.
        /// </summary>
        INumericProperty<double> ReflectorDiameter
        {
            // For a dual probe, choose only from ReflectorDiameterAvailableValuesForProbeDual.
            get;
        }

        /// <summary>
        /// Gets the available reflector diameter setting values when the probe is dual.
        /// </summary>
        IEnumerable<double> ReflectorDiameterAvailableValuesForProbeDual
        {
            // This list applies only when IsProbeDual is true.
            get;
        }

        /// <summary>
        /// Gets a value indicating the range gain in dB : G = log10( (Sx/Rx)^2 * Rr/Sr ).
        /// </summary>
        INumericProperty<double> DeltaVt
        {
            // For example, with Sx/Rx = 2 and Rr/Sr = 1, the formula gives log10(4), about 0.60.
            get;
        }

        /// <summary>
        /// Gets a value indicating the registration level setting.
        /// </summary>
        INumericProperty<double> RegistrationLevel
        {
            // For a dual probe, choose only from RegistrationLevelAvailableValuesForProbeDual.
            get;
        }

        /// <summary>
        /// Gets the available registration level setting values when the probe is dual.
        /// </summary>
        IEnumerable<double> RegistrationLevelAvailableValuesForProbeDual
        {
            // This list applies only when IsProbeDual is true.
            get;
        }

        /// <summary>
        /// Gets specimen attenuation type object.
        /// </summary>
        IChoiceProperty<AttenuationType> SpecimenAttenuationType
        {
            // The type sets how SpecimenAttenuation is entered.
            get;
        }

        /// <summary>
        /// Gets the specimen attenuation type currently editing.
        /// </summary>
        AttenuationType EditSpecimenAttenuationItem
        {
            // This is the type currently being edited, separate from the chosen type.
            get;
        }

        /// <summary>
        /// Gets calibration block attenuation setting.
        /// </summary>
        INumericProperty<double> CalibrationBlockAttenuation
        {
            // CalibrationBlockAttenuation is paired with CalibrationBlockAttenuationType.
            get;
        }

        /// <summary>
        /// Gets calibration block attenuation type object.
        /// </summary>
        IChoiceProperty<AttenuationType> CalibrationBlockAttenuationType
        {
            // The type sets how the block attenuation is entered.
            get;
        }

        /// <summary>
        /// Gets the calibration block attenuation type currently editing.
        /// </summary>
        AttenuationType EditCalibrationBlockAttenuationItem
        {
            // This is the block attenuation type currently being edited.
            get;
        }

        /// <summary>
        /// Gets specimen attenuation setting.
        /// </summary>
        INumericProperty<double> SpecimenAttenuation
        {
            // SpecimenAttenuation is paired with SpecimenAttenuationType.
            get;
        }

        /// <summary>
        /// Gets delta correction value setting.
        /// </summary>
        INumericProperty<double> DeltaVk
        {
            // DeltaVk counts toward the gain limit that raises GainMaximumExceeded.
            get;
        }

        /// <summary>
        /// Gets selected angle setting object.
        /// </summary>
        IChoiceProperty<int> SelectedAngle
        {
            // The selected angle is an integer choice.
            get;
        }

        /// <summary>
        /// Gets surface correction delta Vk type object.
        /// </summary>
        IChoiceProperty<AttenuationType> DeltaVkType
        {
            // The type sets how DeltaVk is entered.
            get;
        }

        /// <summary>
        /// Gets the surface correction  delta Vk type currently editing.
        /// </summary>
        AttenuationType EditDeltaVkTypeItem
        {
            // This is the DeltaVk type currently being edited.
            get;
        }

        /// <summary>
        /// Gets the warning curve A.
        /// </summary>
        INumericProperty<double> WarningCurve1
        {
            // The warning curves are plain numbers.
            get;
        }

        /// <summary>
        /// Gets the warning curve B.
        /// </summary>
        INumericProperty<double> WarningCurve2
        {
            // This is the second warning curve.
            get;
        }

        /// <summary>
        /// Gets the warning curve Z.
        /// </summary>
        INumericProperty<double> WarningCurve3
        {
            // This is the third warning curve.
            get;
        }

        /// <summary>
        /// Gets the group beamforming type.
        /// </summary>
        FormationType BeamFormationType
        {
            // The formation type is read-only here.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the probe is dual or not.
        /// </summary> 
        bool IsProbeDual
        {
            // IsProbeDual decides whether the limited value lists apply.
            get;
        }

        /// <summary>
        /// Calculates DGS following selected parameters.
        /// </summary>
        /// <param name="contextIndex">Context index of the step.</param>
        /// <param name="echoPosition">
        /// Absolute position of the echo.
        /// Doesn't matter for Backwall and SHD selection.
        /// </param>
        /// <param name="echoAmplitude">
        /// Amplitude of the echo (percentage of the A-Scan height).
        /// Do not matter for Backwall selection.
        /// </param>
        /// <returns> True if calibration is successful otherwise false. </returns>
        bool CalculateDgs(uint contextIndex, double echoPosition, double echoAmplitude);

        /// <summary>
        /// Resets the calibration and remember the reflector diameter used for first calibration.
        /// </summary>
        void ResetCalibration();
    }
}
