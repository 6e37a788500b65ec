/*
 * Tracks, for each calibration kind, whether a phased-array or conventional context group is
 * calibrated, as observable flags, with clear methods and a way to save and restore the state.
 */
namespace Minoza.BusinessCore.Calibration
{
    using BaseUtil.Net.Value;
    using System;

    /// <summary>
    /// Indicates which calibrations exist on a Phased array or Conventional Ultrasound context group
    /// </summary>
    public interface ICalibrationState
    {
        event EventHandler<LosingCalibrationEventArgs> LosingCalibration;

        /// <summary>
        /// Each flag is an observable value, so listeners can react when that calibration kind
        /// changes state.
        /// </summary>
        IObservableValue<bool> VelocityCalibrated { get; }

        IObservableValue<bool> SensitivityCalibrated { get; }

        IObservableValue<bool> WedgeDelayCalibrated { get; }

        IObservableValue<bool> TimeCorrectedGainCalibrated { get; }

        IObservableValue<bool> DistanceAttenuationCorrectionCalibrated { get; }

        IObservableValue<bool> TofdWedgeDelayCalibrated { get; }

        IObservableValue<bool> DistanceGainSizingCalibrated { get; }

        void ClearVelocityCalibration();

        void ClearSensitivityCalibration();

        void ClearWedgeDelayCalibration();

        void ClearTimeCorrectedGainCalibration();

        void ClearDistanceAttenuationCorrectionCalibration();

        void ClearDistanceGainSizingCalibration();

        /// <summary>
        /// Works with ApplySetup to save and restore these flags through a CalibrationStateSetup.
        /// </summary>
        Minoza.BusinessCore.Setup.Calibration.CalibrationStateSetup ExtractSetup();

        void ApplySetup(Minoza.BusinessCore.Setup.Calibration.CalibrationStateSetup setup);
    }
}
