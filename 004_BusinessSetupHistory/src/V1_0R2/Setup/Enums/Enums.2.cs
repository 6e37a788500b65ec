/*
 * Declares the fixed choices that setup settings in the BusinessSetupHistory.V1_0R2 namespace can
 * hold, such as probe and pulser options, gates, focusing, welds, parts, filters and encoders. No
 * enum sets explicit values, so each member is numbered from 0 in declaration order and every enum
 * defaults to its first member. None of them carries the Flags attribute, so each value is a
 * single choice and not a set of bits. The enums are independent types with no methods, no shared
 * state and no references to each other.
 */
using System;

namespace BusinessSetupHistory.V1_0R2.Setup.Enums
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
    /// SizingType defaults to None because None comes first and is 0. TimeCorrectedGain is 1 and
    /// DistanceGainSizing is 3, so inserting a member anywhere but the end renumbers every member
    /// after it.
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
        Tube,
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

    /// <summary>
    /// FilterType also starts with None at 0, so a field that is never assigned reads as None.
    /// </summary>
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
    /// EncoderType has four members numbered 0 to 3, and Time is the default. Casting an int
    /// outside that range to EncoderType does not throw; use Enum.IsDefined to check whether a
    /// number names a member.
    /// </summary>
    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }
}
