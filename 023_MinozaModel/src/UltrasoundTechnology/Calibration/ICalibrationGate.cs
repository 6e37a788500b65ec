/*
 * Exposes one gate's editable start, width and threshold during calibration, identified by GateID,
 * plus read-only state and observable flags for grabbing the gate position.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	public interface ICalibrationGate {
		bool IsReadOnly { get; }
		GateID GateId { get; }
		INumericProperty<double> Start { get; }
		INumericProperty<double> Width { get; }
		INumericProperty<double> Threshold { get; }
		IValueProperty<bool> PositionGrabbed { get; }
		IValueProperty<bool> IsPositionGrabAvailable { get; }

		/// <summary>
		/// Returns its outcome as a CalibrationResults value rather than through the flags.
		/// </summary>
		CalibrationResults GrabPosition();
	}
}
