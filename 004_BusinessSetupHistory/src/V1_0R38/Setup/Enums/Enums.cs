/*
 * Declares the option sets that setup data in this namespace relies on, covering alarm limits,
 * gate behaviour, beam formation, probe and encoder kinds, part and weld geometry, and sizing
 * curves. No enum assigns explicit values, so each is int-backed and numbered from 0 in declared
 * order. A member's integer meaning comes from its position alone. Inserting, removing or
 * reordering members changes the numbers of every later member for any code that stores, compares
 * or casts them as ints.
 */
using System;

namespace BusinessSetupHistory.V1_0R38.Setup.Enums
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
    /// None is 0, so a field of this type that is never set holds None.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
    /// <summary>
    /// Values run from Custom at 0 to TotalFocusingMethod at 7. Casting 8 or more to this type
    /// produces an unnamed value without an error.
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
    public enum CounterboreType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
    /// <summary>
    /// None is last, at 3, so a zero-initialized field reads ASME, not None.
    /// </summary>
    public enum CurveFamilyType
    {
        ASME,
        JIS,
        Custom,
        None
    }
    public enum CurveType
    {
        Polynomial,
        Straight
    }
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
    public enum DistanceGainSizingReflectorType
    {
        Backwall,
        SDH,
        FBH,
        K1,
        K2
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
    /// <summary>
    /// None is 0, so the default filter setting is no filter.
    /// </summary>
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
    /// <summary>
    /// Absolute is 0 and so is the default polarity.
    /// </summary>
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
    /// Ten members, numbered from Custom at 0 to SpotWeld at 9.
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
        Dual,
        SpotWeld
    }
    public enum Polarity
    {
        Normal,
        Inverse
    }
    /// <summary>
    /// The four array layouts occupy 0 to 3, SingleElement is 4 and DualElement is 5.
    /// </summary>
    public enum ProbeConfigurationType
    {
        SingleLinearArray,
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,
        SingleElement,
        DualElement
    }
    public enum ProbeOrientation
    {
        Normal,
        Reverse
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
    /// <summary>
    /// None is 0, so an unassigned field selects no sizing. DistanceGainSizing is 3.
    /// </summary>
    public enum SizingType
    {
        None,
        TimeCorrectedGain,
        DistanceAttenuationCorrection,
        DistanceGainSizing
    }
    public enum SumGainMode
    {
        Custom,
        Auto
    }
    /// <summary>
    /// ConventionalUltrasound is 0, so it is the default.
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
    /// <summary>
    /// Full_Matrix is 0 and is the default. The later members are 1 to 5 in declared order.
    /// </summary>
    public enum TxMatrixSparsityType
    {
        Full_Matrix,
        Sparse_1_2,
        Sparse_1_3,
        Sparse_1_4,
        Sparse_1_8,
        Sparse_1_16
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
