/*
 * Declares the per-kind calibration flags a group exposes as observable booleans, an event for
 * losing calibration, and a call that clears only the distance gain sizing calibration.
 */
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	/// <summary>
	/// Explicit values 0 to 2 keep each member's number fixed whatever the order.
	/// </summary>
	public enum ManuallyCalibratedContexts {
		All = 0,
		Two = 1,
		Three = 2,
	}

	/// <summary>
	/// Handlers get only the arguments object and no sender.
	/// </summary>
	public delegate void LosingCalibrationEventHandler(LosingCalibrationEventArguments arguments);

	public interface ICalibrationState {
		event LosingCalibrationEventHandler LosingCalibration;

		IValueProperty<bool> VelocityCalibrated { get; }
		IValueProperty<bool> SensitivityCalibrated { get; }
		IValueProperty<bool> WedgeDelayCalibrated { get; }
		IValueProperty<bool> TofdWedgeDelayCalibrated { get; }
		IValueProperty<bool> TimeCorrectedGainCalibrated { get; }
		IValueProperty<bool> DistanceAttenuationCorrectionCalibrated { get; }
		IValueProperty<bool> DistanceGainSizingCalibrated { get; }

		void ClearDistanceGainSizingCalibration();
	}
}
