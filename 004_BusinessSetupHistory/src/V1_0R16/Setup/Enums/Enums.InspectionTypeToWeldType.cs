/*
 * Declares setup enumerations for inspection type, part and weld geometry, probe kinds and
 * orientation, signal polarity, rectification, gain and pulse-width modes, wave type and
 * ultrasound technology. The types hold no state and have no methods. Each member gets its integer
 * from its position, starting at 0.
 */
namespace BusinessSetupHistory.V1_0R16.Setup.Enums
{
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
	/// The explicit int base is the default anyway. ConventionalUltrasound is 0, so
	/// default(Technology) and any zero-initialised field of this type name that member.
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
