/*
 * Declares the enumerations that describe a setup in the BusinessSetupHistory.V1_0R15.Setup.Enums
 * namespace, covering probe, wedge, part, weld, gate, alarm, encoder, filter and beam choices.
 * None of them sets explicit numbers, so each member's underlying int is its zero-based position
 * in the declaration. Inserting or reordering members therefore changes the numbers of the members
 * after them. A few members carry a StringValue attribute from SetupHistoryConverter that holds a
 * text form.
 */
using SetupHistoryConverter;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup.Enums
{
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
    /// None is 0 and Range_10_10 is 3; the digits in the member names are not their underlying
    /// values.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }

    /// <summary>
    /// Values run from 0 to 6 in this order, so TotalFocusingMethod is 6 and Custom is 0.
    /// </summary>
    public enum BeamFormationType
    {
        Custom,
        Conventional,
        Linear,
        LinearAtZero,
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

    public enum DataStorageType
    {
        All,
        CScan
    };

    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity
    }

    public enum EncoderAxis
    {
        Scan,
        Index,
    }

    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker,
    }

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
        HalfPathFocusing,
    }

    public enum GateConfigurationType
    {
        SoundPath,
        TrueDepth,
    }

    public enum GateEventType
    {
        Crossing,
        Peak
    };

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
        TimeOfFlightDiffraction,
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
        Secondary,
    }

    /// <summary>
    /// SpotWeld (value 9) is the only member with a StringValue, and that string is the same as its
    /// own name.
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
        [StringValue("SpotWeld")]
        SpotWeld
    }

    public enum Polarity
    {
        Normal,
        Inverse
    }

    public enum ProbeOrientation
    {
        Normal,
        Reverse
    }

    public enum ProbeType
    {
        Single,
        Dual,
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
        Circumferential,
    }

    public enum SumGainMode
    {
        Custom,
        Auto
    }

    /// <summary>
    /// FullMatrixCaptureUltrasound (value 2) carries the string "FMC-TFM Ultrasound", which differs
    /// from its member name; the other two members have no attribute.
    /// </summary>
    public enum Technology
    {
        ConventionalUltrasound,
        PhasedArrayUltrasound,
        [StringValue("FMC-TFM Ultrasound")]
        FullMatrixCaptureUltrasound
    };

    /// <summary>
    /// Both members carry a StringValue equal to their own name, with PulseEcho at 0 and Tandem at
    /// 1.
    /// </summary>
    public enum TotalFocusingMethodInspectionTechnique
    {
        [StringValue("PulseEcho")]
        PulseEcho,
        [StringValue("Tandem")]
        Tandem
    }

    /// <summary>
    /// This PulseEcho is a separate member from TotalFocusingMethodInspectionTechnique.PulseEcho.
    /// Both are 0, but the two enum types do not convert implicitly, so passing one where the other
    /// is expected needs a cast.
    /// </summary>
    public enum TransceiverMode
    {
        PulseEcho,
        PitchCatch,
        ThroughTransmission
    };

    public enum WaveType
    {
        Shear,
        Longitudinal,
    }

    public enum WeldSymmetry
    {
        Symmetric,
        StraightLeft,
        StraightRight,
    }

    public enum WeldType
    {
        VShape,
        UShape,
    }
}
