/*
 * Holds the enumerations describing an ultrasonic inspection setup: alarm limits and operators,
 * gate events and polarity, beam formation, encoder type and axis, filtering, focusing depth,
 * probe kinds, part and weld shape, and transceiver mode. None has methods or shared state, and
 * none depends on another. Members are numbered by position from 0, so order determines the result
 * of casting an integer to any of these types.
 */
namespace BusinessSetupHistory.V1_0R19.Setup.Enums
{
	public enum AlarmAmplitudeLimitType { Minimum, Maximum }

	public enum AlarmGateSignalState { Signaled, NotSignaled }

	public enum AlarmOperator { And, Or }

	/// <summary>
	/// Only the underlying type is spelled out here. Minimum = 0 and Maximum = 1 match
	/// AlarmAmplitudeLimitType member by member, but the two types still need an explicit cast to
	/// convert.
	/// </summary>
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

	/// <summary>
	/// FullMatrixCaptureUltrasound is 2. A default or zero-initialised field of this type reads as
	/// ConventionalUltrasound.
	/// </summary>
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
