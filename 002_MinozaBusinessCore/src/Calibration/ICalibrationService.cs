using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.Data;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Calibration service.
    /// </summary>
    public interface ICalibrationService
    {
        /// <summary>
        /// Computes the calibration.
        /// </summary>
        IVelocityCalibrationResult ComputeCalibration(VelocityCalibrationInputs inputs);

        /// <summary>
        /// Computes the calibration.
        /// </summary>
        ISensitivityCalibrationResult ComputeCalibration(ISensitivityCalibrationInputs inputs);

        /// <summary>
        /// Builds one sensitivity result for the given context ids from several results.
        /// </summary>
        ISensitivityCalibrationResult Interpolate(IEnumerable<ISensitivityCalibrationResult> inputs, IReadOnlyList<uint> contextIds);

        /// <summary>
        /// Computes the calibration.
        /// </summary>
        IWedgeDelayCalibrationResult ComputeCalibration(IWedgeDelayCalibrationInputs inputs);

        /// <summary>
        /// Builds one wedge delay result for the given context ids from several results.
        /// </summary>
        IWedgeDelayCalibrationResult Interpolate(IEnumerable<IWedgeDelayCalibrationResult> inputs, IReadOnlyList<uint> contextIds);

        /// <summary>
        /// Compensation gain is now given through the sensitivity and wedge delay inputs.
        /// </summary>
        [Obsolete("Use CompensationGain in ISensitivityCalibrationInputs and in IWedgeDelayCalibrationInputs")]
        ICompensationGainResult ComputeCalibration(ICompensationGainInputs inputs);

        /// <summary>
        /// Obsolete for the same reason as the compensation gain computation above.
        /// </summary>
        [Obsolete("Use CompensationGain in ISensitivityCalibrationInputs and in IWedgeDelayCalibrationInputs")]
        ICompensationGainInputs CreateCompensationGainInputs(IPhasedArrayConventionalContextGroup targetContextGroup);

        /// <summary>
        /// Creates the sensitivity calibration inputs for the group passed as argument.
        /// </summary>
        ISensitivityCalibrationInputs CreateSensitivityCalibrationInputs(IPhasedArrayConventionalContextGroup targetContextGroup);

        /// <summary>
        /// Begin distance amplitude correction calibration.
        /// </summary>
        ITimeCorrectedGainCalibrationSubprocess BeginTimeCorrectedGainCalibration(
            ITimeCorrectedGainCapabilities caps,
            IPhasedArrayConventionalContextGroup targetGroup,
            IEnumerable<uint> contextIds,
            bool isPositionSynchroOnGateI,
            IReadOnlyDictionary<uint, Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve> initialCurves,
            double specimentAttenuationFactor
        );


        /// <summary>
        /// Creates a calibration result that represents a reset task for a given target.
        /// </summary>
        ICalibrationResult CreateResetCalibrationResult(IPhasedArrayConventionalContextGroup targetContextGroup, CalibrationType calibrationType);

        /// <summary>
        /// Computes the distance gain sizing curve for one context.
        /// </summary>
        IDistanceGainSizingOutput CalculateDistanceGainSizingCurve(uint contextIndex, DistanceGainSizingInput input);

        /// <summary>
        /// Gain is left as is unless updateGain is true.
        /// </summary>
        IDistanceGainSizingOutput ModifyDistanceGainSizing(uint contextIndex, DistanceGainSizingInput input, bool updateGain = false);

        /// <summary>
        /// Begin #CINE. Call this method before :
        /// - fpa.GetAssistedTofdAScanWindow(...)
        /// </summary>
        void Begin(IReadOnlyList<IContextGroup> groups);

        /// <summary>
        /// End #CINE.
        /// </summary>
        void Done();

        /// <summary>
        /// Ensures that the currently Calibrated NonCalibrated never gets restored.
        /// This behavior is to be used exclusively by the StateMachine while .acq file is in use.
        /// </summary>
        void PreventRestoreNonCalibratableValues();
    }
}
