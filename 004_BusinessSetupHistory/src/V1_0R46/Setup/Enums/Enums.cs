/*
 * Declares the setup choices in the BusinessSetupHistory.V1_0R46 namespace, covering pulsing,
 * gating, focusing, matrix capture, sizing curves, part and wedge geometry, encoders and probe
 * configuration. Every member gets an implicit value counted from 0 in declaration order. A
 * member's position is therefore its numeric value, and the first member of each enum is its
 * default. The enums are independent types with no methods or shared state. Several reuse a member
 * name, such as PulseEcho, Custom or None, but each remains a separate value of its own type.
 */
using System;


namespace BusinessSetupHistory.V1_0R46.Setup.Enums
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

    /// <summary>
    /// FocusingDepthType runs TrueDepthFocusing 0, HalfPathFocusing 1, UnfocusedFocusing 2. A
    /// default-initialised field is therefore TrueDepthFocusing, not UnfocusedFocusing.
    /// </summary>
    public enum FocusingDepthType
    {
        TrueDepthFocusing,
        HalfPathFocusing,
        UnfocusedFocusing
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

    public enum MatrixCaptureType
    {
        FullMatrixCapture,
        PlaneWaveImaging,
        CircularWaveImaging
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

    /// <summary>
    /// TxMatrixSparsityType names are used as written. Full_Matrix is 0 and Sparse_1_16 is 5, and
    /// Enum.ToString returns these exact names, underscores included.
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

    /// <summary>
    /// DistanceGainSizingReflectorType runs from Backwall at 0 to K2 at 4, with Backwall as the
    /// default.
    /// </summary>
    public enum DistanceGainSizingReflectorType
    {
        Backwall,
        SDH,
        FBH,
        K1,
        K2
    }

    public enum CurveType
    {
        Polynomial,
        Straight
    }

    /// <summary>
    /// CurveFamilyType puts None last, at value 3, so an unassigned field defaults to ASME (0) and
    /// not to None. A check for None only succeeds once None has been assigned explicitly.
    /// </summary>
    public enum CurveFamilyType
    {
        ASME,
        JIS,
        Custom,
        None
    }

    public enum EncoderPolarity
    {
        Normal,
        Inverse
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
        Immersion3,
        Dual,
        SpotWeld
    }

    public enum WedgePartType
    {
        Flat,
        AxialOutsideDiameter,
        CircumferentialOutsideDiameter,
        AxialInsideDiameter,
        CircumferentialInsideDiameter
    }

    public enum EncoderType
    {
        Time,
        ClockDirection,
        Quad,
        Clicker
    }

    public enum FmcMode
    {
        FMC_Mode_Real,
        FMC_Mode_Real_Img,
        FMC_Mode_Real_Img_Phase,
        FMC_Mode_Real_Phase,
        FMC_Mode_Phase
    }

    /// <summary>
    /// BeamFormationType numbers Custom 0 through LateralSectorial 8; for example Sectorial is 5.
    /// The trailing comma after the last member is legal C# and adds no member.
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
        TotalFocusingMethod,
        LateralSectorial,
    }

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
    /// AscanExtraRangeType starts with None at 0, so None is the default. Range_10_10 is 3.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
}
