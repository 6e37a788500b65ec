/*
 * Defines ultrasonic inspection setup choices as enums with no methods or shared state, including
 * gate, probe, weld, alarm, encoder and sizing options. Each member's int value is its zero-based
 * position in its list, so the first member is also the value of any field that is never assigned.
 * Because values come from order alone, reordering or inserting members renumbers the members that
 * follow.
 */
namespace BusinessSetupHistory.V1_0R34.Setup.Enums
{
    public enum Technology
    {
        ConventionalUltrasound,
        PhasedArrayUltrasound,
        FullMatrixCaptureUltrasound
    }

    public enum InspectionType
    {
        OneLineScan,
        Raster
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

    public enum GatePeakType
    {
        Highest,
        First
    }

    public enum GateEventType
    {
        Crossing,
        Peak
    }

    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }

    public enum WaveType
    {
        Shear,
        Longitudinal
    }

    public enum WeldType
    {
        VShape,
        UShape
    }

    public enum FocusingDepthType
    {
        TrueDepthFocusing,
        HalfPathFocusing
    }

    public enum Polarity
    {
        Normal,
        Inverse
    }

    public enum PulseWidthType
    {
        Custom,
        Auto
    }

    public enum TransceiverMode
    {
        PulseEcho,
        PitchCatch,
        ThroughTransmission
    }

    public enum ProbeOrientation
    {
        Normal,
        Reverse
    }

    public enum SumGainMode
    {
        Custom,
        Auto
    }

    public enum EncoderAxis
    {
        Scan,
        Index
    }

    public enum AlarmOperator
    {
        And,
        Or
    }

    public enum AlarmGateSignalState
    {
        Signaled,
        NotSignaled
    }

    public enum AlarmThicknessLimitType
    {
        Minimum,
        Maximum
    }

    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass
    }

    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }

    public enum DataStorageType
    {
        All,
        CScan,
    }

    public enum GateSignalPolarity
    {
        Absolute,
        Positive,
        Negative
    }

    public enum GateConfigurationType
    {
        SoundPath,
        TrueDepth,
    }

    /// <summary>
    /// Eight members numbered by position: Linear is 2, LinearAtZero 3, CouplingCheck 4, Sectorial
    /// 5, Compound 6 and TotalFocusingMethod 7.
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

    public enum TotalFocusingMethodInspectionTechnique
    {
        PulseEcho,
        Tandem,
    }

    public enum PhasedArrayAxisLayoutType
    {
         Primary,
         Secondary
    }

    public enum PartType
    {
        Plate,
        Bar,
        Pipe
    }

    public enum ProbeConfigurationType
    {
        /// <summary>
        /// The explicit = 0 equals the implicit value, and counting runs on past the blank line, so
        /// SingleElement is 4 and DualElement is 5.
        /// </summary>
        SingleLinearArray = 0,
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,

        SingleElement,
        DualElement
    }

    /// <summary>
    /// Full_Matrix is 0 and the default. The digits in the names do not set values, so Sparse_1_4
    /// is 3 and Sparse_1_16 is 5.
    /// </summary>
    public enum TxMatrixSparsityType
    {
        Full_Matrix,
        Sparse_1_2,
        Sparse_1_3,
        Sparse_1_4,
        Sparse_1_8,
        Sparse_1_16,
    }

    public enum WeldSymmetry
    {
        Symmetric,
        StraightLeft,
        StraightRight
    }

    public enum CounterboreType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum AlarmAmplitudeLimitType
    {
        Minimum,
        Maximum,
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

    public enum InspectionTechnique
    {
        Standard,
        TimeOfFlightDiffraction,
    }

    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity,
    }

    /// <summary>
    /// None comes first, so it is 0 and is what an unassigned SizingType field holds.
    /// DistanceGainSizing is 3, and the trailing comma adds no member.
    /// </summary>
    public enum SizingType
    {
        None,
        TimeCorrectedGain,
        DistanceAttenuationCorrection,
        DistanceGainSizing,
    }
}
