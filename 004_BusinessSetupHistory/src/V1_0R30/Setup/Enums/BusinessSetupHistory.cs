/*
 * Holds the inspection setup vocabularies as standalone enums without methods or shared state,
 * covering technology, gating, probes, welds, alarms, encoders, filtering and beam formation.
 * Values are implicit and start at zero, so each member's int value is its place in its list. An
 * unassigned field of any of these types reads as its first member. Reordering or inserting
 * members renumbers everything after the change.
 */
namespace BusinessSetupHistory.V1_0R30.Setup.Enums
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

    /// <summary>
    /// GateSignalPolarity.Absolute is 0 while RectificationType.Absolute is 3, so casting one type
    /// to the other through int does not keep the member name.
    /// </summary>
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
    /// Position sets each value: Linear is 2, LinearAtZero 3, CouplingCheck 4, Sectorial 5 and
    /// TotalFocusingMethod 7. Moving any member shifts those that follow it.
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

    /// <summary>
    /// The blank line between DualMatrixArray and SingleElement does not restart numbering:
    /// SingleLinearArray is 0, DualMatrixArray 3, SingleElement 4 and DualElement 5.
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

    /// <summary>
    /// Full_Matrix is 0 and therefore the default. The digits in the other names play no part in
    /// their values, so Sparse_1_16 is 5.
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
