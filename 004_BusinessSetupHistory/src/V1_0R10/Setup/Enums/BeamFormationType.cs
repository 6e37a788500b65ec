#nullable disable
namespace BusinessSetupHistory.V1_0R10.Setup.Enums
{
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

    public enum AlarmThicknessLimitType
    {
        Minimum,
        Maximum
    }

    /// <summary>
    /// Range_5_5 is 2; the digits belong to the name only, not to the value.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }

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

    /// <summary>
    /// All is 0 and so the default; CScan is 1. Adding new members after CScan keeps both numbers
    /// unchanged.
    /// </summary>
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

    public enum EncoderAxis
    {
        Scan,
        Index
    }

    /// <summary>
    /// Time is 0 and the default, ClockDirection is 1, Quad is 2 and Clicker is 3. Reordering
    /// changes the number behind each name.
    /// </summary>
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
    /// Values run from 0 to 7, and Custom is the default.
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

    /// <summary>
    /// NoRectification is 0 and the default; Absolute is 3. GateSignalPolarity also has an Absolute
    /// member, at value 0, in a separate type.
    /// </summary>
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

    /// <summary>
    /// PulseEcho is 0 here and in TotalFocusingMethodInspectionTechnique, but the two are separate
    /// types and need a cast to convert.
    /// </summary>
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
