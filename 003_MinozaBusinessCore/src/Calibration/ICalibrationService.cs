namespace Minoza.BusinessCore.Calibration
{
    using BaseUtil.Net.Collections;
    using Minoza.BusinessCore.Calibration.Dgs;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using System.Collections.Generic;

    /// <summary>
    /// Interface for calibration service provided by businesscore
    /// </summary>
    public interface ICalibrationService
    {
        /// <summary>
        /// Gets a list of groups which can be calibrated at the moment
        /// </summary>
        IObservableReadOnlyList<IContextGroup> CalibratableGroups { get; }

        /// <summary>
        /// Computes a new velocity calibration for a group
        /// </summary>
        /// <param name="inputs">The inputs used to compute the calibration</param>
        /// <returns>The velocity calibration object</returns>
        IVelocityCalibrationResult ComputeCalibration(VelocityCalibrationInputs inputs);

        /// <summary>
        /// Computes a new sensitivity calibration for a group
        /// </summary>
        /// <param name="inputs">The inputs used to compute the calibration</param>
        /// <returns>The sensitivity calibration object</returns>
        ISensitivityCalibrationResult ComputeCalibration(ISensitivityCalibrationInputs inputs);

        /// <summary>Interpolates sensitivity calibration.</summary>
        /// <param name="inputs">The inputs.</param>
        /// <param name="contextIds">The context ids.</param>
        /// <returns>An ISensitivityCalibrationResult.</returns>
        ISensitivityCalibrationResult Interpolate(IEnumerable<ISensitivityCalibrationResult> inputs, IReadOnlyList<uint> contextIds);

        /// <summary>
        /// Computes a new wedge delay calibration for a group
        /// </summary>
        /// <param name="inputs">The inputs used to compute the calibration</param>
        /// <returns>The wedge delay calibration object</returns>
        [System.Obsolete("Use ComputeCalibration(IWedgeDelayCalibrationInputs) instead")]
        IWedgeDelayCalibrationResult ComputeCalibration(WedgeDelayCalibrationInputs inputs);

        /// <summary>
        /// Computes a new wedge delay calibration for a group
        /// </summary>
        /// <param name="inputs">The inputs used to compute the calibration</param>
        /// <returns>The wedge delay calibration object</returns>
        IWedgeDelayCalibrationResult ComputeCalibration(IWedgeDelayCalibrationInputs inputs);

        /// <summary>Interpolates wedge delay calibration.</summary>
        /// <param name="inputs">The inputs.</param>
        /// <param name="contextIds">The context ids.</param>
        /// <returns>An IWedgeDelayCalibrationResult.</returns>
        IWedgeDelayCalibrationResult Interpolate(IEnumerable<IWedgeDelayCalibrationResult> inputs, IReadOnlyList<uint> contextIds);

        /// <summary>
        /// Computes a new compensation gain calibration for a group
        /// </summary>
        /// <param name="inputs">The inputs used to compute the calibration</param>
        /// <returns>The compensation gain calibration object</returns>
        [System.Obsolete("Use CompensationGain in ISensitivityCalibrationInputs and in IWedgeDelayCalibrationInputs")]
        ICompensationGainResult ComputeCalibration(ICompensationGainInputs inputs);

        /// <summary>
        /// Creates a new compensation gain calibration inputs for a group
        /// </summary>
        /// <param name="targetContextGroup">The group to apply this calibration on</param>
        /// <returns>A compensation gain calibration inputs</returns>
        [System.Obsolete("Use CompensationGain in ISensitivityCalibrationInputs and in IWedgeDelayCalibrationInputs")]
        ICompensationGainInputs CreateCompensationGainInputs(IPhasedArrayConventionalContextGroup targetContextGroup);

        /// <summary>
        /// Creates a new sensitiviy calibration inputs for a group
        /// </summary>
        /// <param name="targetContextGroup">The group to apply this calibration on</param>
        /// <returns>A sensitiviy calibration inputs</returns>
        ISensitivityCalibrationInputs CreateSensitivityCalibrationInputs(IPhasedArrayConventionalContextGroup targetContextGroup);

        /// <summary> Begins time corrected gain calibration.</summary>
        /// <param name="caps">The caps.</param>
        /// <param name="targetGroup">The target group.</param>
        /// <param name="contextIds">The list of context ids to calibrate.</param>
        /// <param name="isPositionSynchroOnGateI">Is the gate positioning on gate I.</param>
        /// <param name="initialCurves">The initial context TCG curves.</param>
        /// <param name="specimentAttenuationFactor">The specimen attenuation factor.</param>
        /// <returns>A subprocess to compute the TCG curve.</returns>
        ITimeCorrectedGainCalibrationSubprocess BeginTimeCorrectedGainCalibration(
            ITimeCorrectedGainCapabilities caps,
            IPhasedArrayConventionalContextGroup targetGroup,
            IEnumerable<uint> contextIds,
            bool isPositionSynchroOnGateI,
            IReadOnlyDictionary<uint, IReadOnlySizingCurve> initialCurves,
            double specimentAttenuationFactor);

        /// <summary>
        /// Reset a given calibration for a group
        /// </summary>
        /// <param name="calibrationType">The calibration type to reset</param>
        /// <param name="targetContextGroup">The group to apply this calibration on</param>
        /// <returns>The context calibration result</returns>
        ICalibrationResult CreateResetCalibrationResult(IPhasedArrayConventionalContextGroup targetContextGroup, CalibrationType calibrationType);

        /// <summary>
        /// Calculated DGS curve
        /// </summary>
        /// <param name="contextIndex">Context index</param>
        /// <param name="input">Input parameters</param>
        /// <returns>Output data</returns>
        IDistanceGainSizingOutput CalculateDistanceGainSizingCurve(uint contextIndex, DistanceGainSizingInput input);

        /// <summary>
        /// Modify the DGS calibration
        /// </summary>
        /// <param name="contextIndex">Context index</param>
        /// <param name="input">Input parameters</param>
        /// <param name="updateGain">should the gain be modified</param>
        /// <returns>Modified DGS output data</returns>
        IDistanceGainSizingOutput ModifyDistanceGainSizing(uint contextIndex, DistanceGainSizingInput input, bool updateGain = false);
    }
}
