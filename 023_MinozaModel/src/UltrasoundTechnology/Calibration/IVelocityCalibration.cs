/*
 * Declares the echo type choice and the velocity calibration session. For one source group, the
 * session exposes material, current and calibrated velocity, first and second echo values, a
 * context selector, the A-scan window, gain, and gates A and B.
 */
using BaseUtil.Net.Collections;
using Minoza.Model.Layout;
using Minoza.Model.Reading;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	/// <summary>
	/// Also used by the combinable and wedge delay sessions; Depth is 0 and Radius is 1.
	/// </summary>
	public enum EchoType {
		Depth = 0,
		Radius = 1,
	}
	
	public interface IVelocityCalibration {
		uint SourceGroupId { get; }
		string SourceGroupAutoName { get; }
		string SourceGroupUserName { get; }
		FormationType LawConfiguration { get; }
		ILayout LayoutDisplayed { get; }
		IObservableReadOnlyList<IReading> Readings { get; }
		IValueProperty<bool> IsCalibrated { get; }
		INumericProperty<double> MaterialVelocity { get; }
		INumericProperty<double> CurrentVelocity { get; }
		INumericProperty<double> CalibratedVelocity { get; }
		IChoiceProperty<EchoType> EchoType { get; }
		INumericProperty<double> FirstEcho { get; }
		INumericProperty<double> SecondEcho { get; }
		/// <summary>
		/// A single selector here, whereas the sensitivity and wedge delay sessions take an
		/// ICalibrationContextSelection.
		/// </summary>
		IContextSelector ContextSelector { get; }
		INumericProperty<double> AScanStart { get; }
		INumericProperty<double> AScanRange { get; }
		INumericProperty<double> GeneralGain { get; }
		IValueProperty<bool> HaveZeroDegreeAngle { get; }
		ICalibrationGate GateA { get; }
		ICalibrationGate GateB { get; }

		void Reset();
		void ClearEnvelope();
		void AcceptCalibration();
		void LeaveCalibrationState();
	}
}
