/*
 * Declares setup enumerations for application, module and platform identifiers, A-scan styles,
 * axes, cursors, gates, layouts, readings, encoder presets, weld templates and units, with no
 * behaviour attached. ApplicationType, ModuleType and PlatformType fix their values as hexadecimal
 * literals. The remaining types take integers from declaration order starting at zero, so moving a
 * member renumbers those after it.
 */
namespace ModelSetupHistory.V1_0R19.Setup.Enums
{
    public enum ApplicationType
    {
        /// <summary>
        /// Unknown equals 0, the default for an unassigned field. MXU keeps its hex value whatever
        /// the member order.
        /// </summary>
        Unknown = 0,
        MXU = 0x00000015
    }

    public enum AscanAppearanceType
    {
        Hollow,
        Fill,
        Hollow2Colors,
        Fill2Colors,
    }

    public enum AscanGridColorType
    {
        Blue,
        Green,
        Red,
        Yellow,
        Black,
    }

    public enum AxisType
    {
        /// <summary>
        /// Amplitude is 0 and VolumetricIndex is 8, both taken from position.
        /// </summary>
        Amplitude,
        Ultrasound,
        Scan,
        Index,
        ContextRefractedAnglesAngle,
        VirtualProbeApperture,
        VolumetricDepth,
        VolumetricScan,
        VolumetricIndex
    }

    public enum BooleanOperator
    {
        And,
        Or,
    }

    public enum CursorMovingMode
    {
        Individual,
        Paired,
    }

    public enum CursorType
    {
        Reference,
        Measure,
        Data,
    }

    public enum DataSourceType
    {
        Normal,
        Highest,
        Thinnest,
        AllLaws,
        APercentMax,
        MinimumThickness,
        MaximumThickness
    }

    public enum DigitalInputCommand
    {
        PresetEncoder1,
        PresetEncoder2,
        ToggleAcquisitionAnalysisState,
        EnableFiring,
        SaveData,
        ClearData,
    }

    public enum EncoderPresetId
    {
        /// <summary>
        /// Members run from Default at 0 to Weld_Rover at 17. Enum.Parse matches names
        /// case-sensitively by default, so the text must read VERSA_Mouse exactly.
        /// </summary>
        Default,
        AxSEAM,
        Chain,
        Cobra,
        FlexoForm,
        Glider,
        HSMT_Compact,
        HSMT_Flex,
        HST_Lite,
        HST_X04,
        HydroFORM,
        MapROVER,
        MapScanner,
        Mini_Wheel,
        RollerFORM,
        SteerROVER,
        VERSA_Mouse,
        Weld_Rover,
    }

    public enum GateEventType
    {
        Crossing,
        Peak,
    }

    public enum GateID
    {
        I,
        A,
        B,
    }

    public enum GatePeakType
    {
        Highest,
        First,
    }

    public enum LayoutGroupMode
    {
        Single,
        Multiple,
    }

    public enum LayoutItemType
    {
        ScanArea,
        Splitter,
    }

    public enum LayoutScreenMode
    {
        NormalScreen,
        FullScreen
    }

    public enum LayoutType
    {
        /// <summary>
        /// Members are numbered by position from A at 0 to MultiAB at 30. Appending at the end
        /// leaves the integers of existing members unchanged.
        /// </summary>
        A,
        B,
        C,
        R,
        S,
        AB,
        AC,
        AEnd,
        AR,
        AS,
        ABS,
        ACC,
        ACS,
        ABCS,
        ACRS,
        ASCalibrationEnvelope,
        TFMEnd,
        TFMTop,
        TFMSide,
        MultiAS,
        MultiABC,
        MultiABS,
        MultiACS,
        TFMSideEnd,
        TFMTopEnd,
        TFMTopSideEnd,
        MultiTFMEnd,
        MultiTFMTopEnd,
        MultiTFMSideEnd,
        TFMAEnd,
        MultiAB,
    }

    public enum LineStyle
    {
        Solid,
        Dashed,
    }

    public enum ModuleType
    {
        /// <summary>
        /// The values are explicit and are not sorted in declaration order. Freedom_UT, at
        /// 0x010024, is smaller than Freedom_64x128, at 0x010028, which is declared before it.
        /// </summary>
        Unknown = 0,
        PAG3_32x128 = 0x010012,
        PAG3_32x128PR = 0x010019,
        Freedom_32x128 = 0x010020,
        Freedom_16x128 = 0x010022,
        Freedom_16x64 = 0x010023,
        Freedom_64x128 = 0x010028,
        Freedom_UT = 0x010024
    }

    public enum OrientationType
    {
        Vertical,
        Horizontal,
    }

    public enum PlatformType
    {
        /// <summary>
        /// Unknown at 0 is the default. MX2 and MX3 keep fixed values, so reordering members here
        /// does not change them.
        /// </summary>
        Unknown = 0,
        MX2 = 0x04C,
        MX3 = 0x0A8
    }

    public enum PositionType
    {
        /// <summary>
        /// Measure is 0 here, while CursorType has Reference at 0. Casting the integer from one
        /// type to the other therefore changes the meaning; convert by name instead.
        /// </summary>
        Measure,
        Reference,
        Data,
    }

    public enum ReadingType
    {
        /// <summary>
        /// AdBA is 0 and each following member is one more, giving Tmin 29, Thickness 55 and
        /// AmplitudeFidelity 100.
        /// </summary>
        AdBA,
        AdBr,
        BdBB,
        BdBr,
        Dr,
        Dm,
        Dmr,
        Ir,
        Im,
        Imr,
        Pr,
        Pm,
        Pmr,
        Sr,
        Sm,
        Smr,
        TOFDr,
        TOFDm,
        TOFDmr,
        Ur,
        Um,
        Umr,
        IUmr,
        PercentR,
        PercentM,
        PercentMR,
        PercentUr,
        PercentUm,
        MaterialLoss,
        Tmin,
        TminZ,
        AngleTmin,
        AngleTminZ,
        ITmin,
        ITminZ,
        STmin,
        STminZ,
        APercent,
        APercentR,
        BPercent,
        BPercentR,
        IPercent,
        APosition,
        BPosition,
        IPosition,
        DAPosition,
        DBPosition,
        LAPosition,
        LBPosition,
        PAPosition,
        PBPosition,
        RAPosition,
        RBPosition,
        SAPosition,
        SBPosition,
        Thickness,
        ViAPosition,
        ViBPosition,
        VsAPosition,
        VsBPosition,
        IwPosition,
        AWSA,
        AWSB,
        AWSC,
        AWSD,
        AWSCL,
        APercentCurve,
        AdBCurve,
        MaxAPercentCurve,
        MaxAdBCurve,
        BPercentCurve,
        BdBCurve,
        MaxBPercentCurve,
        MaxBdBCurve,
        ERS,
        EnvelopePercent,
        EnvelopePosition,
        EnvelopeThreeDecibels,
        EnvelopeSixDecibels,
        EnvelopeTwelveDecibels,
        EnvelopeTwentyDecibels,
        ScaleFactor,
        X1,
        X2,
        L,
        Z1,
        Z2,
        H,
        htRatio,
        MaxPercent,
        MaxPercentZ,
        DMaxPercent,
        IMaxPercent,
        LambdaLongitudinal,
        LambdaTransversal,
        IDmr,
        TOFUr,
        TOFUm,
        TOFUmr,
        SmrCSC,
        AmplitudeFidelity
    }

    public enum ScanType
    {
        /// <summary>
        /// Empty, at 0, is what a ScanType field holds before it is assigned.
        /// </summary>
        Empty,
        AScan,
        SScan,
        ScanPlan,
        Custom,
    }

    public enum ThemeType
    {
        Indoor,
        Outdoor,
    }

    public enum ThicknessLimitType
    {
        Maximum,
        Minimum
    }

    public enum UltrasoundCorrectionType
    {
        /// <summary>
        /// TrueDepth is 0, HalfPath 1 and FullPath 2, with TrueDepth as the default.
        /// </summary>
        TrueDepth,
        HalfPath,
        FullPath
    }

    public enum UltrasoundUnitType
    {
        Time,
        Distance
    }

    public enum UnitSystem
    {
        Metric,
        Imperial
    }

    public enum WeldTemplateType
    {
        /// <summary>
        /// Positional values run from V at 0 to Erw at 6.
        /// </summary>
        V,
        DoubleV,
        VOffset,
        DoubleVOffset,
        U,
        J,
        Erw,
    }
}
