/*
 * Declares the enumerations used by setup data in the BusinessSetupHistory.V1_0R49 namespace for
 * probe, pulser, gate, focusing, capture, sizing-curve, geometry, encoder and beam-formation
 * settings. Values are implicit and follow declaration order from 0. The order of the members is
 * part of their meaning wherever a value is handled as a number, and the first member is each
 * enum's default. Types that share member names, such as PulseWidthType and SumGainMode with
 * Custom and Auto, are still distinct, so converting between them needs a cast that maps by
 * number, not by name.
 */
using System;


namespace BusinessSetupHistory.V1_0R49.Setup.Enums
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
    /// Projection is FocusingDepthType value 3, and TrueDepthFocusing (0) is the default.
    /// </summary>
    public enum FocusingDepthType
    {
        TrueDepthFocusing,
        HalfPathFocusing,
        UnfocusedFocusing,
        Projection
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

    /// <summary>
    /// MatrixCaptureType members are 0, 1 and 2 in the order written, with FullMatrixCapture as the
    /// default.
    /// </summary>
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
    /// TxMatrixSparsityType runs Full_Matrix 0 to Sparse_1_16 5. Sparse_1_4 is 3, and the names are
    /// used as written.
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

    /// <summary>
    /// PartType: Plate 0 (the default), Bar 1, Pipe 2, CurvedPlate 3. Enum.Parse with "CurvedPlate"
    /// returns 3.
    /// </summary>
    public enum PartType
    {
        Plate,
        Bar,
        Pipe,
        CurvedPlate
    }

    public enum CounterboreType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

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
    /// Because None is CurveFamilyType's last member (3), an uninitialised field holds ASME (0).
    /// Code that means None has to assign it.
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
    /// BeamFormationType counts Custom 0 up to LateralSectorial 8, with TotalFocusingMethod at 7.
    /// The trailing comma is permitted and adds nothing.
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
        DualElement,
        SingleMatrixArray
    }

    /// <summary>
    /// AscanExtraRangeType starts at None (0), so None is the default. Range_10_10 is 3.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
}
