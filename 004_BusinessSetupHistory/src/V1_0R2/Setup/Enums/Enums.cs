/*
 * Lists the setup enumerations for alarms, gates, beam formation, encoders, filters, focusing,
 * probes, part and weld geometry, and transceiver modes, written mostly one type per line. No type
 * has methods, state or links to another. Each member's integer is its position counted from 0, so
 * order is part of the meaning of any integer cast back to these types.
 */
namespace BusinessSetupHistory.V1_0R2.Setup.Enums
{
	public enum AlarmAmplitudeLimitType { Minimum, Maximum }

	public enum AlarmGateSignalState { Signaled, NotSignaled }

	public enum AlarmOperator { And, Or }

	public enum AlarmThicknessLimitType { Minimum, Maximum }

	public enum AscanExtraRangeType { None, Range_0_10, Range_5_5, Range_10_10 }

	/// <summary>
	/// In this declaration Sectorial is 3, Compound 4 and TotalFocusingMethod 5. An int is read
	/// through these positions, so 6 casts to an unnamed value.
	/// </summary>
	public enum BeamFormationType { Custom, Conventional, Linear, Sectorial, Compound, TotalFocusingMethod }

	public enum CounterboreType { TopLeft, TopRight, BottomLeft, BottomRight }

	public enum DataStorageType { All, CScan }

	public enum DirectionMode { Bidirectional, UnidirectionalContinuous, UnidirectionalFixedPolarity }

	/// <summary>
	/// Scan = 0 and Index = 1, and the stated int base is the default one.
	/// </summary>
	public enum EncoderAxis : int { Scan, Index }

	public enum EncoderType : int { Time, ClockDirection, Quad, Clicker }

	public enum FilterType { None, LowPass, BandPass, HighPass }

	public enum FocusingDepthType { TrueDepthFocusing, HalfPathFocusing }

	public enum GateConfigurationType { SoundPath, TrueDepth }

	public enum GateEventType { Crossing, Peak }

	public enum GatePeakType { Highest, First }

	public enum GateSignalPolarity { Absolute, Positive, Negative }

	public enum InspectionTechnique { Standard, TimeOfFlightDiffraction }

	public enum InspectionType { OneLineScan, Raster }

	public enum PartType { Plate, Bar, Pipe }

	public enum PhasedArrayAxisLayoutType { Primary, Secondary }

	/// <summary>
	/// There are eight members, from Custom = 0 to Immersion3 = 7.
	/// </summary>
	public enum PhasedArrayProbeType
	{
		Custom,
		IntegratedWedge,
		AngleBeam1,
		AngleBeam2,
		Contact,
		Immersion1,
		Immersion2,
		Immersion3
	}

	public enum Polarity { Normal, Inverse }

	public enum ProbeOrientation { Normal, Reverse }
	public enum ProbeType { Single, Dual }

	public enum PulseWidthType { Custom, Auto }

	public enum RectificationType { NoRectification, PositiveHalfWave, NegativeHalfWave, Absolute }

	public enum ScanOrientation { Axial, Circumferential }

	public enum SumGainMode { Custom, Auto }

	public enum Technology : int { ConventionalUltrasound, PhasedArrayUltrasound, FullMatrixCaptureUltrasound }

	public enum TotalFocusingMethodInspectionTechnique { PulseEcho, Tandem }

	public enum TransceiverMode { PulseEcho, PitchCatch, ThroughTransmission }

	public enum WaveType { Shear, Longitudinal }

	public enum WeldSymmetry { Symmetric, StraightLeft, StraightRight }

	public enum WeldType { VShape, UShape }
}
