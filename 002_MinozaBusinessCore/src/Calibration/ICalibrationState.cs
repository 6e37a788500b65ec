using System;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Setup.Calibration;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Tracks which calibrations hold; LosingCalibration fires before one is lost.
    /// </summary>
    public interface ICalibrationState
    {
        /// <summary>
        /// Raised before a calibration is lost.
        /// </summary>
        event EventHandler<LosingCalibrationEventArgs> LosingCalibration;

        /// <summary>
        /// Observable calibrated flag.
        /// </summary>
        IObservableValue<bool> VelocityCalibrated { get; }

        /// <summary>
        /// Observable calibrated flag.
        /// </summary>
        IObservableValue<bool> SensitivityCalibrated { get; }

        /// <summary>
        /// Observable calibrated flag.
        /// </summary>
        IObservableValue<bool> WedgeDelayCalibrated { get; }

        /// <summary>
        /// Observable calibrated flag; set through IInternalCalibrationState.
        /// </summary>
        IObservableValue<bool> TimeCorrectedGainCalibrated { get; }

        /// <summary>
        /// Observable calibrated flag; set through IInternalCalibrationState.
        /// </summary>
        IObservableValue<bool> DistanceAttenuationCorrectionCalibrated { get; }

        /// <summary>
        /// Observable calibrated flag.
        /// </summary>
        IObservableValue<bool> TofdWedgeDelayCalibrated { get; }

        /// <summary>
        /// Observable calibrated flag.
        /// </summary>
        IObservableValue<bool> DistanceGainSizingCalibrated { get; }

        /// <summary>
        /// no constraint to unCalibrate Velocity
        /// </summary>
        void ClearVelocityCalibration();

        /// <summary>
        /// Unapply the sensitivity calibration.
        /// </summary>
        void ClearSensitivityCalibration();

        /// <summary>
        /// Unapply the wedge delay calibration.
        /// </summary>
        void ClearWedgeDelayCalibration();

        /// <summary>
        /// Clear the calibration of the table gain of time.
        /// </summary>
        void ClearTimeCorrectedGainCalibration();

        /// <summary>
        /// Clear the calibration of the amplitude correction distance curve.
        /// </summary>
        void ClearDistanceAttenuationCorrectionCalibration();

        /// <summary>
        /// Clears the distance gain sizing calibration.
        /// </summary>
        void ClearDistanceGainSizingCalibration();

        /// <summary>
        /// Copy of the state that can be given back to ApplySetup.
        /// </summary>
        CalibrationStateSetup ExtractSetup();

        /// <summary>
        /// Restores a state taken from ExtractSetup.
        /// </summary>
        void ApplySetup(CalibrationStateSetup setup);
    }
}
