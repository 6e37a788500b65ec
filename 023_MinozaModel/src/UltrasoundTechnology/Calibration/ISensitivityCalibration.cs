/*
 * Models a sensitivity calibration split into sections. The session holds shared settings:
 * reference amplitude, tolerance, geometry and context selection. SectionQty holds a section count
 * and Section chooses among section objects. Each section has its own gains, gate A and A-scan
 * window plus first and last context selectors, and is calibrated through its own Calibrate.
 */
using Minoza.Model.Layout;
using BaseUtil.Net.Collections;
using Minoza.Model.Reading;
using BaseUtil.Net.Value.Presentation;
using System.Collections.Generic;
using BaseUtil.Net.Value;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	public interface ISensitivityCalibration {
		uint SourceGroupId { get; }
		string SourceGroupAutoName { get; }
		string SourceGroupUserName { get; }
		/// <summary>
		/// The layout is wrapped in a read-only observable property, unlike the velocity and wedge
		/// delay sessions, which expose a plain ILayout.
		/// </summary>
		IReadOnlyValueProperty<ILayout> LayoutDisplayed { get; }
		IObservableReadOnlyList<IReading> Readings { get; }
		IValueProperty<bool> IsCalibrated { get; }
		FormationType LawConfiguration { get; }

		INumericProperty<double> ReferenceAmplitude { get; }
		INumericProperty<double> AmplitudeTolerance { get; }
		IChoiceProperty<GeometryType> Geometry { get; }
		ICalibrationContextSelection ContextSelection { get; }


		void Reset();
		void ClearEnvelope();
		void AcceptCalibration();
		/// <summary>
		/// Only this call returns a SensitivityCalibrationResult; AcceptCalibration returns
		/// nothing.
		/// </summary>
		SensitivityCalibrationResult FinishCalibration();
		void LeaveCalibrationState();

		INumericProperty<int> SectionQty { get; }
		IChoiceProperty<ISensitivityCalibrationSection> Section { get; }
		/// <summary>
		/// Uses the enum from CalibrationState, whose members are All, Two and Three.
		/// </summary>
		IChoiceProperty<ManuallyCalibratedContexts> ManuallyCalibratedContexts { get; }
	}


	/// <summary>
	/// One section of the calibration, carrying its own index, gains, gate A settings and A-scan
	/// window.
	/// </summary>
	public interface ISensitivityCalibrationSection {
		int SectionIndex { get; }
		INumericProperty<double> CompensationGain { get; }
		INumericProperty<double> GeneralGain { get; }
		INumericProperty<double> GainOffset { get; }
		INumericProperty<double> ReferenceAmplitude { get; }
		INumericProperty<double> GateAStart { get; }
		INumericProperty<double> GateAWidth { get; }
		INumericProperty<double> GateAThreshold { get; }
		INumericProperty<double> AScanStart { get; }
		INumericProperty<double> AScanRange { get; }

		IContextSelector FirstContext { get; }
		IContextSelector LastContext { get; }

		IValueProperty<bool> IsFirstSection { get; }
		IValueProperty<bool> IsLastSection { get; }
		IValueProperty<bool> IsCalibrated { get; }
		/// <summary>
		/// CanCalibrate and IsCalibrated are separate flags, so a section can be ready but not yet
		/// calibrated.
		/// </summary>
		IValueProperty<bool> CanCalibrate { get; }

		SensitivityCalibrationResult Calibrate();
		/// <summary>
		/// This overload takes an explicit sequence of uint context ids, while the section's bounds
		/// use IContextSelector.
		/// </summary>
		SensitivityCalibrationResult Calibrate(IEnumerable<uint> contextId);
	}
}
