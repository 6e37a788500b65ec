#nullable disable
namespace BusinessSetupHistory.V1_0R11.Setup.Enums
{
    public enum AlarmAmplitudeLimitType
    {
        Minimum,
        Maximum
    }

    /// <summary>
    /// Signaled is 0, so a default value means Signaled, not NotSignaled.
    /// </summary>
    public enum AlarmGateSignalState
    {
        Signaled,
        NotSignaled
    }

    /// <summary>
    /// And is 0 and the default; Or is 1.
    /// </summary>
    public enum AlarmOperator
    {
        And,
        Or
    }

    /// <summary>
    /// This mirrors AlarmAmplitudeLimitType member for member but is a distinct type.
    /// </summary>
    public enum AlarmThicknessLimitType
    {
        Minimum,
        Maximum
    }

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
    /// All is 0, so an unset value reads as All rather than CScan.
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

    /// <summary>
    /// SoundPath is 0 and TrueDepth is 1. FocusingDepthType starts instead with TrueDepthFocusing
    /// at 0, so the depth choices do not match by number.
    /// </summary>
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
    /// Custom is 0 and Immersion3 is 7. Inserting a member ahead of Immersion3 would renumber it.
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

    /// <summary>
    /// Symmetric is 0 and the default; StraightRight is 2.
    /// </summary>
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
