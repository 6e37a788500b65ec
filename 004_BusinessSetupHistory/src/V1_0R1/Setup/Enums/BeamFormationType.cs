#nullable disable
namespace BusinessSetupHistory.V1_0R1.Setup.Enums
{
    /// <summary>
    /// Minimum is 0 and the default; Maximum is 1.
    /// </summary>
    public enum AlarmAmplitudeLimitType
    {
        Minimum,
        Maximum
    }

    public enum AlarmGateSignalState
    {
        Signaled,
        NotSignaled
    }

    public enum AlarmOperator
    {
        And,
        Or
    }

    /// <summary>
    /// This has the same member names and values as AlarmAmplitudeLimitType, but it is a distinct
    /// type, so moving a value between them needs an explicit cast.
    /// </summary>
    public enum AlarmThicknessLimitType
    {
        Minimum,
        Maximum
    }

    /// <summary>
    /// None is 0 and the default; Range_0_10 is 1, Range_5_5 is 2 and Range_10_10 is 3.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }

    /// <summary>
    /// Custom is 0, so an unset field of this type reads as Custom, not Conventional.
    /// </summary>
    public enum BeamFormationType
    {
        Custom,
        Conventional,
        Linear,
        Sectorial,
        Compound,
        TotalFocusingMethod
    }

    public enum CounterboreType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity
    }

    public enum EncoderAxis
    {
        Scan,
        Index
    }

    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }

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

    public enum GateEventType
    {
        Crossing,
        Peak
    }

    public enum GatePeakType
    {
        Highest,
        First
    }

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

    public enum PartType
    {
        Plate,
        Bar,
        Pipe
    }

    public enum PhasedArrayAxisLayoutType
    {
        Primary,
        Secondary
    }

    /// <summary>
    /// Values run from 0 to 7 in declaration order. Inserting a member before Immersion3 would
    /// shift every later number.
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

    public enum Polarity
    {
        Normal,
        Inverse
    }

    /// <summary>
    /// Normal here is a different constant from Polarity.Normal, though both are 0.
    /// </summary>
    public enum ProbeOrientation
    {
        Normal,
        Reverse
    }

    public enum ProbeType
    {
        Single,
        Dual
    }

    public enum PulseWidthType
    {
        Custom,
        Auto
    }

    public enum RectificationType
    {
        NoRectification,
        PositiveHalfWave,
        NegativeHalfWave,
        Absolute
    }

    public enum ScanOrientation
    {
        Axial,
        Circumferential
    }

    public enum SumGainMode
    {
        Custom,
        Auto
    }

    public enum Technology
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

    public enum WaveType
    {
        Shear,
        Longitudinal
    }

    public enum WeldSymmetry
    {
        Symmetric,
        StraightLeft,
        StraightRight
    }

    public enum WeldType
    {
        VShape,
        UShape
    }
}
