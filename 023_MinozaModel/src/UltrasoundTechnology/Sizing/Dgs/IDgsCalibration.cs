namespace Minoza.Model.UltrasoundTechnology.Sizing.Dgs
{
    using System;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;

    using Minoza.Model.Layout;
    using Minoza.Model.Reading;

    /// <summary>
    /// Interface for distance gain sizing calibration.
    /// </summary>
    public interface IDgsCalibration
    {
        /// <summary>
        /// An event raised when the tolerance on amplitudes is not valid.
        /// </summary>
        event Action InvalidSignalTolerance;

        /// <summary>
        /// Gets the source group ID.
        /// </summary>
        uint SourceGroupId
        {
            // This is the ID of the group being calibrated.
            get;
        }

        /// <summary>
        /// Gets the source group ID.
        /// </summary>
        string SourceGroupUserName
        {
            // This is the user-facing name for the group in SourceGroupId.
            get;
        }

        /// <summary>
        /// Gets the source Layout in which the DGS calibration happens.
        /// </summary>
        ILayout LayoutDisplayed
        {
            // This is the layout belonging to the source group.
            get;
        }

        /// <summary>
        /// Gets the readings of the group.
        /// </summary>
        IObservableReadOnlyList<IReading> Readings
        {
            // The readings are observable.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the DGS is considered as calibrated.
        /// </summary>
        IValueProperty<bool> IsCalibrated
        {
            // IsCalibrated reports the calibration state.
            get;
        }

        /// <summary>
        /// Gets the context selector interface.
        /// </summary>
        IContextSelector ContextSelector
        {
            // The selected context decides where the DGS is calculated.
            get;
        }

        /// <summary>
        /// Gets a value indicating the type of reflector used for triggering the DGS.
        /// </summary>
        IChoiceProperty<DistanceGainSizingReflectorType> ReflectorType
        {
            // Together with ReflectorDiameter, this sets the reference reflector.
            get;
        }

        /// <summary>
        /// Gets a value indicating the reflector diameter.
        /// </summary>
        INumericProperty<double> ReflectorDiameter
        {
            // ReflectorDiameter is paired with ReflectorType.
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
        /// Gets the selected angle.
        /// </summary>
        IChoiceProperty<int> SelectedAngle
        {
            // The selected angle is an integer choice.
            get;
        }

        /// <summary>
        /// Gets a percentage amplitude to be reached by the current reflector to be considered as a reference.
        /// </summary>
        INumericProperty<double> RegistrationLevel
        {
            // The registration level is a percentage of amplitude.
            get;
        }

        /// <summary>
        /// Gets a value indicating the calibration block attenuation setting.
        /// </summary>
        INumericProperty<double> CalibrationBlockAttenuation
        {
            // The block attenuation is kept separate from SpecimenAttenuation.
            get;
        }

        /// <summary>
        /// Gets the specimen attenuation setting.
        /// </summary>
        INumericProperty<double> SpecimenAttenuation
        {
            // The specimen attenuation is paired with CalibrationBlockAttenuation.
            get;
        }

        /// <summary>
        /// Gets the delta correction value (Vk) setting.
        /// </summary>
        INumericProperty<double> DeltaVk
        {
            // DeltaVk is the surface correction value.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the "Accept calibration" action is available.
        /// </summary>
        IValueProperty<bool> IsAcceptCalibrationAvailable
        {
            // Check this before calling AcceptCalibration, which throws in the inspection state.
            get;
        }

        /// <summary>
        /// Gets a value indicating the DGS Gate Start value.
        /// </summary>
        INumericProperty<double> GateAStart
        {
            // GateAStart and GateAWidth position the DGS gate.
            get;
        }

        /// <summary>
        /// Gets a value indicating the DGS Gate Width value.
        /// </summary>
        INumericProperty<double> GateAWidth
        {
            // The width adds to GateAStart.
            get;
        }

        /// <summary>
        /// Gets a value indicating the DGS Gate Threshold value.
        /// </summary>
        INumericProperty<double> GateAThreshold
        {
            // This is the DGS gate threshold.
            get;
        }

        /// <summary>
        /// Gets the AScan start of the pulse-echo measurement window.
        /// </summary>
        INumericProperty<double> AScanStart
        {
            // AScanStart and AScanRange set the measurement window.
            get;
        }

        /// <summary>
        /// Gets the AScan range of the pulse-echo measurement window.
        /// </summary>
        INumericProperty<double> AScanRange
        {
            // The range is added to AScanStart.
            get;
        }

        /// <summary>
        /// Gets the warning curve defined for Class One.
        /// </summary>
        INumericProperty<double> WarningCurve1
        {
            // The three warning curves are numeric values, one for each class.
            get;
        }

        /// <summary>
        /// Gets the warning curve defined for Class Two.
        /// </summary>
        INumericProperty<double> WarningCurve2
        {
            // This is the class two curve.
            get;
        }

        /// <summary>
        /// Gets the warning curve defined for Class Three.
        /// </summary>
        INumericProperty<double> WarningCurve3
        {
            // This is the class three curve.
            get;
        }

        /// <summary>
        /// Gets the general gain of the pulse-echo measurement window.
        /// </summary>
        INumericProperty<double> GeneralGain
        {
            // This is the gain of the measurement window.
            get;
        }

        /// <summary>
        /// Gets the DGS curve editor object.
        /// </summary>
        IDgsEditor DgsEditor
        {
            // The calibration delegates curve editing to this editor.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the probe is dual or not.
        /// </summary> 
        bool IsProbeDual
        {
            // For a dual probe, the reflector diameter and registration level are limited to the
            // lists the editor provides.
            get;
        }

        /// <summary>
        /// Calculate the DGS before acceptance, following parameters selected by the user.
        /// </summary>
        /// <param name="echoPosition">
        /// Absolute position of the echo.
        /// Use this parameter to calculate the DGS without modifying the model.
        /// Set it to null to accept DGS acceptation for current context return by OGGetEchoPositionNs included.
        /// </param>
        /// <param name="echoAmplitude">
        /// Amplitude of the echo (percentage of the A-Scan height).
        /// Use this parameter to calculate the DGS without modifying the model.
        /// Set it to null to accept DGS acceptation for current context return by OGGetEchoHeight included.</param>
        void CalculateDgs(double? echoPosition = default, double? echoAmplitude = default);

        /// <summary>
        /// Remove all calibration during calibration process.
        /// </summary>
        void Reset();

        /// <summary>
        /// Accepts all calibration done for all context.
        /// Throws an exception if in inspection state.
        /// </summary>
        void AcceptCalibration();

        /// <summary>
        /// Shall be called when user is leaving calibration state.
        /// </summary>
        void LeaveCalibrationState();

        /// <summary>
        /// Clear stored maximal envelope.
        /// </summary>
        void ClearEnvelope();

        /// <summary>
        /// This method automatically changes the class to Reference and fix a reference.
        /// </summary>
        void AutoSetToReference();
    }
}
