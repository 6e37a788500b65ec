/*
 * Declares the option sets for setup data in this namespace, covering alarms, gates, beam
 * formation, probes and wedges, encoders, parts, welds, sizing curves and the FMC data mode. No
 * enum assigns explicit values, so each is int-backed and numbered from 0 in declared order.
 * Inserting, removing or reordering a member changes the number of every member after it. That
 * breaks any code that persists or casts these values as integers.
 */
using System;

namespace BusinessSetupHistory.V1_0R40.Setup.Enums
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
    /// None is 0, so a zero-initialized field of this type holds None.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
    /// <summary>
    /// Custom is 0 and TotalFocusingMethod is 7. An int outside 0 to 7 can still be cast to this
    /// type and yields an unnamed value.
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
    /// None is last, at 3, so the default value is ASME, not None.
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
    /// None is 0, so an unset field means no filter.
    /// </summary>
    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass
    }
    /// <summary>
    /// Five members run from FMC_Mode_Real at 0 to FMC_Mode_Phase at 4. FMC_Mode_Real, at 0, is
    /// what an unassigned field holds.
    /// </summary>
    public enum FmcMode
    {
        FMC_Mode_Real, 
        FMC_Mode_Real_Img,
        FMC_Mode_Real_Img_Phase,
        FMC_Mode_Real_Phase,
        FMC_Mode_Phase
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
    /// The array layouts take 0 to 3, SingleElement is 4 and DualElement is 5.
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
    /// ConventionalUltrasound is 0 and so is the default.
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
    /// Full_Matrix is 0 and is the default. The later members are 1 to 5.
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
    /// <summary>
    /// Flat is 0, so an unassigned field reads Flat. The four curved variants take 1 to 4 in
    /// declared order.
    /// </summary>
    public enum WedgePartType
    {
        Flat,
        AxialOutsideDiameter,
        CircumferentialOutsideDiameter,
        AxialInsideDiameter,
        CircumferentialInsideDiameter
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
