/*
 * Defines the wedge delay calibration session and its sections. The session holds shared echo,
 * tolerance, gate geometry, context selection and reference amplitude settings. Sections are
 * reached by calling GetFirstSection, then GetNext on each section, with IsLastSection marking the
 * end. Each section has its own gains, gate A and A-scan window, and it can auto-set to reference
 * before Calibrate.
 */
using BaseUtil.Net.Collections;
using Minoza.Model.Layout;
using Minoza.Model.Reading;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	/// <summary>
	/// Also backs the sensitivity session's Geometry choice; TrueDepth is 0 and SoundPath is 1.
	/// </summary>
	public enum GeometryType {
		TrueDepth = 0,
		SoundPath = 1,
	}

	public interface IWedgeDelayCalibration {
		uint SourceGroupId { get; }
		string SourceGroupAutoName { get; }
		string SourceGroupUserName { get; }
		ILayout LayoutDisplayed { get; }
		IObservableReadOnlyList<IReading> Readings { get; }
		IValueProperty<bool> IsCalibrated { get; }
		FormationType LawConfiguration { get; }
		IChoiceProperty<EchoType> EchoType { get; }
		/// <summary>
		/// DepthEcho and RadiusEcho are kept separately, matching the two EchoType members.
		/// </summary>
		INumericProperty<double> DepthEcho { get; }
		INumericProperty<double> RadiusEcho { get; }
		INumericProperty<double> EchoTolerance { get; }
		IChoiceProperty<GeometryType> GateGeometry { get; }
		ICalibrationContextSelection ContextSelection { get; }
		INumericProperty<double> ReferenceAmplitude { get; }

		void Reset();
		void ClearEnvelope();
		void AcceptCalibration();
		void LeaveCalibrationState();

		/// <summary>
		/// Unlike the sensitivity session, sections are walked one at a time rather than picked
		/// through a choice property.
		/// </summary>
		IWedgeDelayCalibrationSection GetFirstSection();
	}

	public interface IWedgeDelayCalibrationSection {
		int SectionIndex { get; }
		INumericProperty<double> CompensationGain { get; }
		INumericProperty<double> GeneralGain { get; }
		INumericProperty<double> ReferenceAmplitude { get; }
		INumericProperty<double> GateAStart { get; }
		INumericProperty<double> GateAWidth { get; }
		INumericProperty<double> GateAThreshold { get; }
		INumericProperty<double> AScanStart { get; }
		INumericProperty<double> AScanRange { get; }

		IContextSelector FirstContext { get; }
		IContextSelector LastContext { get; }

		IValueProperty<bool> IsLastSection { get; }

		void AutoSetToReference();
		WedgeDelayCalibrationResult Calibrate();
		IWedgeDelayCalibrationSection GetNext();
	}
}
