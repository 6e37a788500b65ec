/*
 * Declares the value lists of an ultrasonic inspection setup: alarm limits and operators, gates,
 * beam formation, encoders, data storage, filters, focusing, probe type, layout and configuration,
 * part shape, weld symmetry and transceiver modes. Nothing here has methods or state, and the
 * types are independent of one another. Every member's integer is its position from 0, so
 * inserting a member shifts the integers of all members after it.
 */
namespace BusinessSetupHistory.V1_0R22.Setup.Enums
{
	/// <summary>
	/// This list adds CouplingCheck to BeamFormationType.
	/// </summary>
	public enum AlarmAmplitudeLimitType { Minimum, Maximum }

	public enum AlarmGateSignalState { Signaled, NotSignaled }

	public enum AlarmOperator { And, Or }

	public enum AlarmThicknessLimitType : int { Minimum, Maximum }

	public enum AscanExtraRangeType { None, Range_0_10, Range_5_5, Range_10_10 }

	/// <summary>
	/// CouplingCheck takes 4, so Sectorial is 5, Compound 6 and TotalFocusingMethod 7. Any int cast
	/// to this type is read against these positions.
	/// </summary>
	public enum BeamFormationType
	{
		Custom,
		Conventional,
		Linear,
		LinearAtZero,
		CouplingCheck,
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

	/// <summary>
	/// There are five members, from SingleLinearArray = 0 to SingleElement = 4.
	/// </summary>
	public enum ProbeConfigurationType
	{
		SingleLinearArray,
		DualLinearArray,
		DualLinearCorrosion,
		DualMatrixArray,
		SingleElement
	}

	public enum ProbeOrientation { Normal, Reverse }

	public enum ProbeType { Single, Dual }

	public enum PulseWidthType { Custom, Auto }

	public enum RectificationType { NoRectification, PositiveHalfWave, NegativeHalfWave, Absolute }

	public enum ScanOrientation { Axial, Circumferential }

	public enum SumGainMode { Custom, Auto }

	public enum Technology : int
	{
		ConventionalUltrasound,
		PhasedArrayUltrasound,
		FullMatrixCaptureUltrasound
	}

	public enum TotalFocusingMethodInspectionTechnique { PulseEcho, Tandem }

	public enum TransceiverMode
	{
		PulseEcho,
		PitchCatch,
		ThroughTransmission
	}

	public enum WaveType { Shear, Longitudinal }

	/// <summary>
	/// Symmetric = 0 is what an unset WeldSymmetry holds. StraightLeft is 1 and StraightRight is 2.
	/// </summary>
	public enum WeldSymmetry
	{
		Symmetric,
		StraightLeft,
		StraightRight
	}
}
