/*
 * Lists ultrasonic inspection setup choices such as technology, gate behaviour, probe and wedge
 * kinds, weld geometry, alarm logic and encoder modes, as enums with no methods or shared state.
 * Each member's value is its zero-based position, so the first member of every list is both 0 and
 * the value of an unassigned field. Because values depend on order, inserting or moving a member
 * renumbers those after it.
 */
namespace BusinessSetupHistory.V1_0R32.Setup.Enums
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

    /// <summary>
    /// Normal is also a member of ProbeOrientation. The two are separate types, so the member has
    /// to be written with its type, as Polarity.Normal.
    /// </summary>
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
    /// Custom is 0, Linear 2, LinearAtZero 3 and CouplingCheck 4. Everything after CouplingCheck is
    /// numbered from its position, so TotalFocusingMethod is 7.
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
        /// Only the first member has an explicit value, and it matches the implicit one. Numbering
        /// continues across the blank line, giving SingleElement 4 and DualElement 5.
        /// </summary>
        SingleLinearArray = 0,
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,

        SingleElement,
        DualElement
    }

    /// <summary>
    /// Full_Matrix is 0 and is what an unassigned field holds. Sparse_1_2 is 1 and Sparse_1_16 is
    /// 5, because the values come from position alone.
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
}
