#nullable disable
namespace BusinessSetupHistory.V1_0R13.Setup.Enums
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
    /// None is 0; the three range members follow as 1 to 3.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }

    /// <summary>
    /// Custom is 0, Conventional 1, Linear 2, Sectorial 3, Compound 4 and TotalFocusingMethod 5.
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

    /// <summary>
    /// All is 0 and the default; CScan is 1.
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
    /// Dual sits last at 8. Any new member placed above it would push Dual to 9.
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
    /// Dual is 1 here but 8 in PhasedArrayProbeType, so the same name does not mean the same
    /// number.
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

    /// <summary>
    /// NoRectification is 0, so an unset value means no rectification.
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
