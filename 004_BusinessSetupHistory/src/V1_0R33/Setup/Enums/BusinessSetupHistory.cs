/*
 * Gathers the setup vocabularies for an ultrasonic inspection, covering technology, rectification,
 * gates, probes, welds, alarms, filters, beam formation and encoders, into enums with no methods
 * and no state shared between them. Members are numbered from zero in the order written, so each
 * value is the member's position. The first member of each list doubles as the default for an
 * unassigned field.
 */
namespace BusinessSetupHistory.V1_0R33.Setup.Enums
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

    /// <summary>
    /// Values follow position, not the digits in the names: Range_0_10 is 1 and Range_5_5 is 2.
    /// </summary>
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
    /// Counted from zero, LinearAtZero is 3 and Sectorial 5. Adding a member before Sectorial would
    /// raise its number and the numbers of Compound and TotalFocusingMethod.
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
        /// The explicit zero matches implicit numbering, and the blank line does not reset it:
        /// DualMatrixArray is 3, SingleElement 4 and DualElement 5.
        /// </summary>
        SingleLinearArray = 0,
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,

        SingleElement,
        DualElement
    }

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

    /// <summary>
    /// Minimum is 0 and Maximum 1. Being a separate type from AlarmThicknessLimitType, which has
    /// the same member names, its values cannot be assigned to a field of that type without a cast.
    /// </summary>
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
