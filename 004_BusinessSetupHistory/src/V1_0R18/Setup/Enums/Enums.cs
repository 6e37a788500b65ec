/*
 * Gives the enumerated options for an ultrasonic inspection setup, covering alarms, gates, beam
 * formation, encoders, data storage, filters, focusing, probes, part and weld geometry and
 * transceiver modes. The types are plain value lists with no methods, state or links between them.
 * A member's integer is its position counted from 0, so the declared order fixes the meaning of
 * any integer converted to these types.
 */
namespace BusinessSetupHistory.V1_0R18.Setup.Enums
{
	public enum AlarmAmplitudeLimitType { Minimum, Maximum }

	public enum AlarmGateSignalState { Signaled, NotSignaled }

	public enum AlarmOperator { And, Or }

	public enum AlarmThicknessLimitType : int { Minimum, Maximum }

	public enum AscanExtraRangeType { None, Range_0_10, Range_5_5, Range_10_10 }

	public enum BeamFormationType
	{
		Custom,
		Conventional,
		Linear,
		LinearAtZero,
		Sectorial,
		Compound,
		TotalFocusingMethod
	}

	public enum CounterboreType { TopLeft, TopRight, BottomLeft, BottomRight }

	public enum DataStorageType
	{
		All,
		CScan
	}

	public enum DirectionMode
	{
		Bidirectional,
		UnidirectionalContinuous,
		UnidirectionalFixedPolarity
	}

	/// <summary>
	/// EncoderAxis and EncoderType state int, which is the default base. Scan and Time are both 0,
	/// and Clicker is 3.
	/// </summary>
	public enum EncoderAxis : int { Scan, Index }

	public enum EncoderType : int { Time, ClockDirection, Quad, Clicker }

	public enum FilterType
	{
		None,
		LowPass,
		BandPass,
		HighPass
	}

	public enum FocusingDepthType
	{
		TrueDepthFocusing,
		HalfPathFocusing
	}

	public enum GateConfigurationType
	{
		SoundPath,
		TrueDepth
	}

	public enum GateEventType { Crossing, Peak }

	public enum GatePeakType { Highest, First }

	public enum GateSignalPolarity
	{
		Absolute,
		Positive,
		Negative
	}

	public enum InspectionTechnique
	{
		Standard,
		TimeOfFlightDiffraction
	}

	public enum InspectionType
	{
		OneLineScan,
		Raster
	}

	public enum PartType { Plate, Bar, Pipe }

	public enum PhasedArrayAxisLayoutType
	{
		Primary,
		Secondary
	}

	public enum PhasedArrayProbeType
	{
		Custom,
		IntegratedWedge,
		AngleBeam1,
		AngleBeam2,
		Contact,
		Immersion1,
		Immersion2,
		Immersion3,
		Dual,
		SpotWeld
	}

	/// <summary>
	/// Several member names repeat across types, such as Normal here and in ProbeOrientation, or
	/// PulseEcho in TransceiverMode and TotalFocusingMethodInspectionTechnique, so each must be
	/// written with its type name.
	/// </summary>
	public enum Polarity { Normal, Inverse }

	public enum ProbeOrientation { Normal, Reverse }

	public enum ProbeType
	{
		Single,
		Dual
	}

	public enum PulseWidthType { Custom, Auto }

	public enum RectificationType { NoRectification, PositiveHalfWave, NegativeHalfWave, Absolute }

	public enum ScanOrientation
	{
		Axial,
		Circumferential
	}

	public enum SumGainMode { Custom, Auto }

	public enum Technology : int
	{
		ConventionalUltrasound,
		PhasedArrayUltrasound,
		FullMatrixCaptureUltrasound
	}

	public enum TotalFocusingMethodInspectionTechnique
	{
		PulseEcho,
		Tandem
	}

	public enum TransceiverMode
	{
		PulseEcho,
		PitchCatch,
		ThroughTransmission
	}

	public enum WaveType { Shear, Longitudinal }

	public enum WeldSymmetry
	{
		Symmetric,
		StraightLeft,
		StraightRight
	}

	public enum WeldType { VShape, UShape }
}
