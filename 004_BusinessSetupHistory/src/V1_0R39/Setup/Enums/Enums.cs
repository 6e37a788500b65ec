/*
 * Declares the option sets used by setup data in this namespace, covering alarms, gates, beam
 * formation, probes, encoders, parts, welds and sizing curves. Every enum is int-backed and has no
 * explicit values, so members count from 0 in declared order. Position alone therefore fixes each
 * member's number. Reordering or inserting members renumbers everything after them for any code
 * that stores or casts these values as integers.
 */
using System;

namespace BusinessSetupHistory.V1_0R39.Setup.Enums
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
    /// None is 0, so it is what a zero-initialized field of this type holds.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
    /// <summary>
    /// Custom is 0 and TotalFocusingMethod is 7. The language accepts a cast from any int, so a
    /// value like 8 becomes an unnamed member instead of an error.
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
    /// None is declared last, at 3, so the default of this type is ASME rather than None.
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
    /// <summary>
    /// Backwall is 0 and is the default. K2 is 4.
    /// </summary>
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
    /// None is 0, so an unset field means no filter.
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
    /// Ten members run from Custom at 0 to SpotWeld at 9.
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
    /// SingleElement is 4 and DualElement is 5, after the array layouts at 0 to 3.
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
    /// None is 0, so an unset field means no sizing. DistanceGainSizing is 3.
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
    /// ConventionalUltrasound is 0 and is therefore the default.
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
    /// Full_Matrix is 0 and is the default. The other members follow as 1 through 5.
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
