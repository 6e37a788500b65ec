/*
 * Describes one session that offers velocity and wedge delay calibration together on one source
 * group. PerformVelocity and PerformWedgeDelay pick the steps. Gates A and B, first and second
 * echo values, A-scan window and gain are exposed for the measurement. Reset, AcceptCalibration
 * and LeaveCalibrationState act on the session.
 */
using BaseUtil.Net.Collections;
using Minoza.Model.Layout;
using Minoza.Model.Reading;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	public interface ICombinableCalibration {
		/// <summary>
		/// Identifies the group by its id and both name strings rather than exposing IGroup.
		/// </summary>
		uint SourceGroupId { get; }
		string SourceGroupAutoName { get; }
		string SourceGroupUserName { get; }
		IValueProperty<bool> IsVelocityCalibrated { get; }
		IValueProperty<bool> IsWedgeDelayCalibrated { get; }
		IChoiceProperty<EchoType> EchoType { get; }
		IValueProperty<bool> PerformVelocity { get; }
		IValueProperty<bool> PerformWedgeDelay { get; }
		INumericProperty<double> MaterialVelocity { get; }
		/// <summary>
		/// Current and calibrated velocity are separate properties, so both values can be read at
		/// once.
		/// </summary>
		INumericProperty<double> CurrentVelocity { get; }
		INumericProperty<double> CalibratedVelocity { get; }
		INumericProperty<double> FirstEcho { get; }
		INumericProperty<double> SecondEcho { get; }
		ICalibrationGate GateA { get; }
		ICalibrationGate GateB { get; }
		ILayout LayoutDisplayed { get; }
		IObservableReadOnlyList<IReading> Readings { get; }
		INumericProperty<double> AScanStart { get; }
		INumericProperty<double> AScanRange { get; }
		INumericProperty<double> GeneralGain { get; }
		IValueProperty<bool> HaveZeroDegreeAngle { get; }

		void Reset();
		void ClearEnvelope();
		void AcceptCalibration();
		void LeaveCalibrationState();
	}
}
