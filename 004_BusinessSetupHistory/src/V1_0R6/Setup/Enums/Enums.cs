/*
 * Declares the named setup options in the BusinessSetupHistory.V1_0R6 namespace, covering pulser
 * polarity, gates, focusing, total focusing method choices, sizing, welds, parts, encoders, beam
 * formation and alarm conditions. No member has an explicit value, so each number follows
 * declaration order from 0. An unassigned field holds the first member. The enums are separate
 * types with no methods, no shared state and no Flags attribute.
 */
using System;

namespace BusinessSetupHistory.V1_0R6.Setup.Enums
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

    public enum PulserPolarity
    {
        UnipolarNegative,
        UnipolarPositive,
        Bipolar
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

    /// <summary>
    /// TfmMode defaults to DelayAndSum (0); Pci is 1.
    /// </summary>
    public enum TfmMode
    {
        DelayAndSum,
        Pci
    };

    public enum TfmDataSource
    {
        All,
        GateA
    };

    /// <summary>
    /// SizingType: None 0 (the default), TimeCorrectedGain 1, DistanceAttenuationCorrection 2,
    /// DistanceGainSizing 3.
    /// </summary>
    public enum SizingType
    {
        None,
        TimeCorrectedGain,
        DistanceAttenuationCorrection,
        DistanceGainSizing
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

    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }

    /// <summary>
    /// BeamFormationType numbers Custom 0 to TotalFocusingMethod 5. Adding a member before
    /// TotalFocusingMethod would change its number to 6.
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
    
    public enum AlarmOperator
    {
        And,
        Or
    }
    
    /// <summary>
    /// Signaled is AlarmGateSignalState's first member (0), so an unset field reads as Signaled,
    /// not NotSignaled.
    /// </summary>
    public enum AlarmGateSignalState
    {
        Signaled,
        NotSignaled
    }
    
    public enum AlarmAmplitudeLimitType
    {
        Minimum,
        Maximum
    }
    
    /// <summary>
    /// AlarmThicknessLimitType has Minimum 0 and Maximum 1. It shares these names and numbers with
    /// AlarmAmplitudeLimitType but is a separate type.
    /// </summary>
    public enum AlarmThicknessLimitType
    {
        Minimum,
        Maximum
    }

    /// <summary>
    /// AscanExtraRangeType defaults to None (0). Range_5_5 is 2 and Range_10_10 is 3.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
}
