/*
 * Declares the setup choices in the BusinessSetupHistory.V1_0R5 namespace for probes, gates,
 * focusing, welds, parts, encoders, beam formation and alarm conditions. Each member's number is
 * its position counting from 0, and each enum defaults to its first member. The four alarm enums
 * are standalone types like the rest, and each has two members. No enum refers to another or holds
 * state or methods.
 */
using System;

namespace BusinessSetupHistory.V1_0R5.Setup.Enums
{
    public enum ProbeOrientation
    {
        Normal,
        Reverse
    };

    public enum PulseWidthType
    {
        Custom,
        Auto
    };

    public enum RectificationType
    {
        NoRectification,
        PositiveHalfWave,
        NegativeHalfWave,
        Absolute
    };

    public enum InspectionType
    {
        OneLineScan,
        Raster
    };

    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity
    };

    public enum GateConfigurationType
    {
        SoundPath,
        TrueDepth
    }

    public enum FocusingDepthType
    {
        TrueDepthFocusing,
        HalfPathFocusing
    }

    public enum DataStorageType
    {
        All,
        CScan
    }

    public enum GateSignalPolarity
    {
        Absolute,
        Positive,
        Negative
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
    };

    public enum ScanOrientation
    {
        Axial,
        Circumferential
    };

    public enum WeldType
    {
        VShape,
        UShape
    };

    public enum WeldSymmetry
    {
        Symmetric,
        StraightLeft,
        StraightRight
    };

    public enum Technology
    {
        ConventionalUltrasound,
        PhasedArrayUltrasound,
        FullMatrixCaptureUltrasound
    };

    public enum InspectionTechnique
    {
        Standard,
        TimeOfFlightDiffraction
    };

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

    public enum PhasedArrayAxisLayoutType
    {
        Primary,
        Secondary
    }

    public enum SumGainMode
    {
        Custom,
        Auto
    }

    public enum PartType
    {
        Plate,
        Bar,
        Pipe
    }

    public enum CounterboreType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
    
    public enum EncoderAxis
    {
        Scan,
        Index
    }

    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass
    }

    public enum WaveType
    {
        Shear,
        Longitudinal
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

    /// <summary>
    /// Polarity has Normal 0 and Inverse 1, so Normal is the default.
    /// </summary>
    public enum Polarity
    {
        Normal,
        Inverse
    }

    /// <summary>
    /// ProbeType defaults to Single (0). Dual is 1.
    /// </summary>
    public enum ProbeType
    {
        Single,
        Dual
    }

    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }

    /// <summary>
    /// BeamFormationType has six members, Custom 0 to TotalFocusingMethod 5, with Sectorial at 3.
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
    
    /// <summary>
    /// AlarmOperator defaults to And (0); Or is 1.
    /// </summary>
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
    
    /// <summary>
    /// AlarmAmplitudeLimitType and AlarmThicknessLimitType both hold Minimum 0 and Maximum 1, but
    /// they are different types. Assigning one to the other needs an explicit cast, which matches
    /// by number.
    /// </summary>
    public enum AlarmAmplitudeLimitType
    {
        Minimum,
        Maximum
    }
    
    public enum AlarmThicknessLimitType
    {
        Minimum,
        Maximum
    }

    /// <summary>
    /// AscanExtraRangeType defaults to None (0). Range_0_10 is 1 and Range_10_10 is 3.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
}
