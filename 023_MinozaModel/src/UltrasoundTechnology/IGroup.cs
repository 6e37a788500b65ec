/*
 * Defines one group and the enums for its ultrasound settings. A group has an identity (a numeric
 * ID plus auto and user names). It gathers the A-scan window, technology, probe assembly,
 * formation settings, velocity, calibration flags, gates, readings and sizing. Most settings are
 * observable properties. CurrentGateId, TfmMode, DisplayReferenceBeam and
 * IsSizingModificationByContext are plain get/set members, and DAC and DGS editors are created on
 * request.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection;
using Minoza.Model.Probe;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dac;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;
using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology {
	/// <summary>
	/// Two unit families, time and distance, valued 0 and 1.
	/// </summary>
	public enum UltrasoundUnitType {
		Time,
		Distance,
	}

	/// <summary>
	/// Explicit values 0 through 15 fix each member's number regardless of order.
	/// </summary>
	public enum UltrasoundPositionCorrectionType {
		None = 0,
		SoundPathTime = 1,
		HalfPathDistance = 2,
		AngleCorrectedDepth = 3,
		AngleCorrectedSurface = 4,
		VolumeDepth = 5,
		VolumeScan = 6,
		VolumeIndex = 7,
		/// <summary>
		/// Position references that the implementation's reading descriptors name.
		/// </summary>
		RearSurface = 8,
		AdaptedThickness = 9,
		AdaptedPositionWithInterfaceEcho = 10,
		Adapted = 11,
		Curved = 12,
		Parallel = 13,
		Real = 14,
		CorrectedVelocity = 15,
	}

	public enum WaveType {
		Shear = 0,
		Longitudinal = 1,
	}

	public enum TransceiverMode {
		PulseEcho,
		PitchCatch,
		ThroughTransmission,
	}

	public enum RectificationType {
		NoRectification,
		PositiveHalfWave,
		NegativeHalfWave,
		Absolute,
	}

	public enum Technology {
		ConventionalUltrasound = 0,
		PhasedArrayUltrasound = 1,
		FullMatrixCaptureUltrasound = 2,
	}

	/// <summary>
	/// Three correction modes, while PathCorrectionType below has only Half and Full.
	/// </summary>
	public enum UltrasoundCorrectionType {
		TrueDepth,
		HalfPath,
		FullPath,
	}

	public enum PathCorrectionType {
		Half,
		Full,
	}

	public enum PulseWidthType {
		Custom,
		Auto,
	}

	public interface IGroup {
		/// <summary>
		/// Kept for existing subscribers; the Obsolete message names FormationSettings or the
		/// current-group formation notifier as replacements.
		/// </summary>
		[Obsolete("Moved to FormationSettings or us formation notifier (For current group)")]
		event EventHandler FormationChanged;
		event Action DisplayReferenceBeamChanged;
		uint ID { get; }
		IValueProperty<string> AutoName { get; }
		IValueProperty<string> UserName { get; }

		INumericProperty<double> AScanStart { get; }
		INumericProperty<double> ProgrammedAScanStart { get; }
		INumericProperty<double> AScanRange { get; }
		/// <summary>
		/// Half-path values come back as plain doubles without change notification.
		/// </summary>
		double GetAScanStartHalfPath();
		double GetAScanRangeHalfPath();

		/// <summary>
		/// ConnectorTechnology is a fixed value while GroupTechnology is observable.
		/// </summary>
		Technology ConnectorTechnology { get; }
		IObservableValue<Technology> GroupTechnology { get; }
		
		IChoiceProperty<uint> AveragingFactors { get; }
		IValueProperty<IProbeAssembly> SourceProbeAssembly { get; }
		IPatch Patch { get; }
		IFormationSettings FormationSettings { get; }

		IChoiceProperty<IThicknessSource> ThicknessSource { get; }
		IChoiceProperty<DataSourceType> DataSource { get; }
		
		IReadOnlyList<IChoiceProperty<CScanDataSource>> CScanDataSources { get; }
		IValueProperty<bool> IsLawGenerationSupported { get; }
		IVelocity Velocity { get; }
		IChoiceProperty<TransceiverMode> TransceiverMode { get; }
		IChoiceProperty<UltrasoundCorrectionType> UltrasoundCorrectionType { get; }
		[Obsolete("Should refer to NumericProperty.Unit to know specific field unit type.")] IObservableValue<UnitType> UnitType { get; }
		IValueProperty<bool> IsVideoFilterEnabled { get; }
		/// <summary>
		/// Named in the plural but holds one ICalibrationState with all the per-kind flags.
		/// </summary>
		ICalibrationState CalibrationStates { get; }
        IAmplitudeSettings AmplitudeSettings { get; }
		IThicknessSettings ThicknessSettings { get; }
		IReadingSelector Readings { get; }
		IPalettesState PalettesState { get; }
		IChoiceProperty<RectificationType> RectificationType { get; }
		IChoiceProperty<AScanSynchronizationType> AScanSynchronization { get; }
		bool InterpolationEnabled { get; }
		uint InterpolationFactor { get; }
		INumericProperty<double> PulserFrequency { get; }
		ICompliance CurveCompliance { get; }
		ISizing Sizing { get; }

		/// <summary>
		/// Settable with no event here; IGroups offers a current gate notifier for observers.
		/// </summary>
		GateID CurrentGateId { get; set; }
		bool IsSizingModificationByContext { get; set; }
		IMergedBScanWindow MergedBScanWindow { get; }
		TfmMode TfmMode { get; set; }
		bool DisplayReferenceBeam { get; set; }
		IReadOnlyList<IGate> Gates { get; }
		/// <summary>
		/// Needs a context id as well, since the Gates list alone is not keyed by context.
		/// </summary>
		IGate GetGate(int contextId, GateID gateId);
		/// <summary>
		/// Redeclared on the interface, though every object already has ToString.
		/// </summary>
		string ToString();
		/// <summary>
		/// The DAC editor is created per context index, whereas both DGS editors take no context.
		/// </summary>
		IDistanceAmplitudeCorrectionEditor CreateDacEditor(int contextIndex);
		IDgsEditor CreateDgsEditor();
		ILiveDgsEditor CreateLiveDgsEditor();
		bool IsSizingCurveSynchronized();
		/// <summary>
		/// Both arguments are in meters; a nullable result means the call may yield no gap value.
		/// </summary>
		double? GetWedgeToSpecimenGapInMeters(double wedgeLengthInMeters, double wedgeRadiusInMeters);
		bool IsDefaultWedgeIncompatible();
		void MoveProbeToSetFirstBeamToZeroOffset();
		bool IsMultiUt();
	}
}
