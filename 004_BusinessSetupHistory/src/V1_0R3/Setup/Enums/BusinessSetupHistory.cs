/*
 * Declares the ultrasonic inspection setup choices as plain enums with no methods or shared state,
 * covering technology, scan, gate, probe, weld, alarm, encoder and filter options. Each member
 * takes an implicit int value counted from zero in declaration order, so a member's position is
 * its number. A field of any of these types that is never assigned holds 0, which is the first
 * member of its list.
 */
namespace BusinessSetupHistory.V1_0R3.Setup.Enums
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

    public enum ProbeType
    {
        Single,
        Dual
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
    
    /// <summary>
    /// None is first and so equals 0, the value a FilterType field has before it is assigned;
    /// LowPass is 1, BandPass 2 and HighPass 3.
    /// </summary>
    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass
    }

    /// <summary>
    /// Values follow position, not the digits in the names: None is 0 and Range_10_10 is 3.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }

    /// <summary>
    /// The trailing comma after CScan is allowed by C# and adds no member, so the type has two
    /// values, All = 0 and CScan = 1.
    /// </summary>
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
    /// With six members counted from zero, Custom is 0 and TotalFocusingMethod is 5. Adding a
    /// member before Sectorial, which is 3, would change its number and the number of every member
    /// after it.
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
        Immersion3
    }

    public enum InspectionTechnique
    {
        Standard,
        TimeOfFlightDiffraction,
    }

    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker,
    }

    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity,
    }
}
