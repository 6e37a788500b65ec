/*
 * Defines the setup option sets used to describe an ultrasonic inspection as plain enums, with no
 * methods and no state between them. Every member's int value equals its position in its list,
 * counting from zero, including ProbeConfigurationType, whose explicit zero matches what implicit
 * numbering would give. An enum field left unassigned therefore holds its list's first member.
 * Changing the order of members changes their numbers.
 */
namespace BusinessSetupHistory.V1_0R31.Setup.Enums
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
    /// Eight members counted from zero: Custom is 0, CouplingCheck 4, Sectorial 5 and
    /// TotalFocusingMethod 7. Inserting a member anywhere renumbers those after it.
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
        /// The explicit = 0 gives the same value the first member would get anyway, and the rest
        /// keep counting past the blank line, so SingleElement is 4 and DualElement 5.
        /// </summary>
        SingleLinearArray = 0,
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,

        SingleElement,
        DualElement
    }

    /// <summary>
    /// Full_Matrix is 0 and so the default for an unassigned field. Values count by position, not
    /// by the digits in the names, so Sparse_1_8 is 4.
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
    
    /// <summary>
    /// Minimum is 0 and Maximum 1, and the trailing comma adds no member. AlarmAmplitudeLimitType
    /// is a separate type from AlarmThicknessLimitType, so a value of one cannot be assigned to a
    /// field of the other without a cast.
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
