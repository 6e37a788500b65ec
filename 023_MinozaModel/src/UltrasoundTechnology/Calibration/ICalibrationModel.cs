/*
 * Serves as the entry point for calibration work. A group is chosen through GroupSelection. The
 * calibration and sizing kinds on offer are published as observable lists. Each Start method
 * returns a session object for one calibration kind, while layout, readings and encoder presets
 * are exposed for display. TOFD calibrations are created for an explicit group instead of being
 * started.
 */
using System;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Inspection.Encoder.Calibration;
using Minoza.Model.Inspection.Encoder.Preset;
using Minoza.Model.Layout;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dac;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	public interface ICalibrationModel {
		IChoiceProperty<IGroup> GroupSelection { get; }
		IValueProperty<bool> IsCalibrating { get; }
		IObservableReadOnlyList<CalibrationType> AvailableCalibrations { get; }
		IObservableReadOnlyList<SizingType> AvailableSizingCalibrations { get; }
		ILayout Layout { get; }
		IObservableReadOnlyList<IReading> Readings { get; }
		IEncoderPresets EncoderPresets { get; }

		ISensitivityCalibration StartSensitivity();

		IWedgeDelayCalibration StartWedgeDelay();

		IVelocityCalibration StartVelocity();

		ICombinableCalibration StartCombinable();

		/// <summary>
		/// Two TCG entry points exist, manual and non-manual, and both return ITcgCalibration.
		/// </summary>
		ITcgCalibration StartTimeCorrectedGainManualCalibration();

		ITcgCalibration StartTimeCorrectedGainCalibration();

		/// <summary>
		/// The manual DAC start returns its own interface type, not IDacCalibration.
		/// </summary>
		IManualDacCalibration StartManualDacCalibration();
		IDacCalibration StartDacCalibration();

		IDgsCalibration StartDistanceGainSizingCalibration();

		IEncodersCalibration StartEncodersCalibration();

		ITfmTcgCalibration StartTfmTcgCalibration();

		IWedgeProfilerCalibration StartWedgeProfilerCalibration();

		/// <summary>
		/// A plain boolean rather than an observable property, so callers must read it again to see
		/// a change.
		/// </summary>
		bool IsCalibrationAvailable { get; }

		/// <summary>
		/// Takes the target group and a reporter as arguments instead of using GroupSelection.
		/// </summary>
		ITofdCalibrations CreateTofdCalibrations(IGroup targetGroup, ITofdCalibrationReporter reporter);

		/// <summary>
		/// Returns an object to stop the data pipelines and restart them when the object is disposed.
		/// </summary>
		IDisposable GetDataPipelineScopeStopStarter();

		void ClearEnvelope();
		
		/// <summary>
		/// Autoset wedges to specimen surface and velocity.
		/// </summary>
		void AutoSetToReference();
	}
}
