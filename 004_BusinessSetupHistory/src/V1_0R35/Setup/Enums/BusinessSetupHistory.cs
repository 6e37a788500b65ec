/*
 * Lists ultrasonic inspection setup choices as standalone enums with no methods and no shared
 * state, covering technology, scan, gate, probe, weld, alarm, encoder, sizing and curve options.
 * Numbering is implicit, or starts at an explicit zero, so each member's int value equals its
 * position in its list. A field of any of these types that is left unassigned reads as the first
 * member of that list. Because values depend on order, inserting or reordering members changes the
 * numbers of the members after them.
 */
namespace BusinessSetupHistory.V1_0R35.Setup.Enums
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
    /// Values come from position: Custom is 0, Conventional 1, LinearAtZero 3, CouplingCheck 4 and
    /// TotalFocusingMethod 7.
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

    public enum AlarmAmplitudeLimitType
    {
        Minimum,
        Maximum,
    }

    public enum ProbeConfigurationType
    {
        /// <summary>
        /// Only the first member is given a value, and it matches the implicit one. The blank line
        /// does not restart counting, so SingleElement is 4 and DualElement 5.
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
    /// Unlike FilterType and SizingType, None is the last member here, so it is 3. An unassigned
    /// CurveFamilyType field reads as ASME, which is 0, not as None.
    /// </summary>
    public enum CurveFamilyType
    {
        ASME,
        JIS,
        Custom,
        None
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

    /// <summary>
    /// Polynomial is 0 and so the default for an unassigned field; Straight is 1.
    /// </summary>
    public enum CurveType
    {
        Polynomial,
        Straight
    }

    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity,
    }

    public enum SizingType
    {
        None,
        TimeCorrectedGain,
        DistanceAttenuationCorrection,
        DistanceGainSizing,
    }
}
