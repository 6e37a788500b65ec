/*
 * Declares the enumerations that setup data in the BusinessSetupHistory.V1_0R47 namespace uses for
 * probe, pulser, gate, focusing, capture, sizing, geometry, encoder and beam-formation choices.
 * Members carry no explicit values, so the compiler numbers them 0, 1, 2 and so on in the order
 * written. A zero-initialised field takes the first member. Reordering or inserting members
 * changes the number behind every member after the change. No enum is a flags type, and none
 * depends on another or holds state.
 */
using System;


namespace BusinessSetupHistory.V1_0R47.Setup.Enums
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
    /// FocusingDepthType ends with Projection at 3, after UnfocusedFocusing at 2. Placing a new
    /// member above Projection would shift its number to 4.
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
    /// MatrixCaptureType defaults to FullMatrixCapture (0), followed by PlaneWaveImaging 1 and
    /// CircularWaveImaging 2.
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
    /// None is the last CurveFamilyType member, with value 3. A field left unset therefore holds
    /// ASME, which is 0.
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
    /// BeamFormationType holds nine members, Custom 0 to LateralSectorial 8. The comma after
    /// LateralSectorial is allowed and declares nothing.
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

    /// <summary>
    /// ProbeConfigurationType has seven members, from SingleLinearArray at 0 to SingleMatrixArray
    /// at 6. Appending at the end is the only placement that keeps the numbers of the existing
    /// members.
    /// </summary>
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
    /// AscanExtraRangeType defaults to None (0). Range_0_10, Range_5_5 and Range_10_10 follow as 1,
    /// 2 and 3.
    /// </summary>
    public enum AscanExtraRangeType
    {
        None,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
}
