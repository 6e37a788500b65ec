#nullable disable
namespace BusinessSetupHistory.V1_0R14.Setup.Enums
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

    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }

    /// <summary>
    /// Custom is 0 and so the default; TotalFocusingMethod is 5.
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

    public enum DataStorageType
    {
        All,
        CScan
    }

    /// <summary>
    /// Bidirectional is 0 and the default; UnidirectionalFixedPolarity is 2.
    /// </summary>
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
    /// Custom through Immersion3 hold 0 to 7 and Dual is 8. Keep Dual last to keep those numbers.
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
        Immersion3,
        Dual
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

    /// <summary>
    /// Single is 0 and the default. Dual is 1, which differs from PhasedArrayProbeType.Dual at 8.
    /// </summary>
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

    /// <summary>
    /// ConventionalUltrasound is 0 and the default, PhasedArrayUltrasound is 1, and
    /// FullMatrixCaptureUltrasound is 2.
    /// </summary>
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
