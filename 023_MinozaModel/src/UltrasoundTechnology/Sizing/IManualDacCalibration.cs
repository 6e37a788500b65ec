namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using BaseUtil.Net.Value;
    using Minoza.Model.UltrasoundTechnology.Sizing.Dac;

    /// <summary>
    /// Interface for Dac manual calibrations.
    /// </summary>
    public interface IManualDacCalibration
    {       
        /// <summary>
        /// Gets a boolean indicating whether the calibration can be saved.
        /// </summary>
        IObservableValue<bool> CanAcceptCalibration
        {
            // Check this before calling AcceptCalibration, which throws in the inspection state.
            get;
        }

        /// <summary>
        /// Gets the DAC editor.
        /// </summary>
        IDistanceAmplitudeCorrectionEditor DacEditor
        {
            // Points are edited through this editor; the calibration only accepts or resets them.
            get;
        }

        /// <summary>
        /// Gets the context selector (for Capability Dac Sensitivity).
        /// </summary>
        IContextSelector CalibrationContextSelector
        {
            // The selected context decides which section the DAC editor applies to.
            get;
        }

        /// <summary>
        /// Resets the actual DAC.
        /// </summary>
        void Reset();

        /// <summary>
        /// Calibrate with the actual context affordance.
        /// Throws an exception if in inspection state.
        /// </summary>
        void AcceptCalibration();

        /// <summary>
        /// Shall be called when user is leaving the manual DAC calibration step in the sizing calibration workflow.
        /// </summary>
        void Leave();

        /// <summary>
        /// Select a point.
        /// </summary>
        /// <param name="index">The index of the point to select, will be reworked by model.</param>
        void SelectPoint(int index);

        /// <summary>
        /// Move the gate at the position of the selected interpolation curve point.
        /// </summary>
        void MoveGateAtCurrentPoint();
    }
}
