/*
 * Declares the enumerations for setup values: application, module and platform identifiers, A-scan
 * display styles, axes, cursors, gates, layouts, readings, encoder presets, weld templates and
 * units. No type here carries methods. ApplicationType, ModuleType and PlatformType set explicit
 * hexadecimal values. Every other enum numbers its members from zero in declaration order, so
 * their integers depend on that order.
 */
namespace ModelSetupHistory.V1_0R18.Setup.Enums
{
    public enum ApplicationType
    {
        /// <summary>
        /// Unknown is 0, so it is also the default of an unassigned field. C# accepts any other
        /// integer cast to this type even when no member matches it.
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
        /// <summary>
        /// Reference is 0 here but 1 in PositionType, which lists the same three names in a
        /// different order. Map between the two types by name, not by integer cast.
        /// </summary>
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
        /// Default is 0 and Weld_Rover is 17. ToString and Enum.Parse use these names exactly,
        /// underscores included.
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
        /// A through S take the values 0 to 4, and the last member, MultiAB, is 30. New layouts
        /// appended at the end leave earlier integers unchanged.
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
        /// The explicit values are not in declaration order. Freedom_64x128 is declared before
        /// Freedom_UT but has the larger value, so sorting by value puts Freedom_UT first.
        /// </summary>
        Unknown = 0,
        PAG3_32x128 = 0x010012,
        PAG3_32x128PR = 0x010019,
        Freedom_32x128 = 0x010020,
        Freedom_16x128 = 0x010022,
        Freedom_16x64 = 0x010023,
        Freedom_64x128 = 0x010028,
        Freedom_UT = 0x010024,
    }

    public enum OrientationType
    {
        Vertical,
        Horizontal,
    }

    public enum PlatformType
    {
        /// <summary>
        /// Unknown, at 0, is the default. MX2 and MX3 hold fixed hexadecimal values that do not
        /// depend on member order.
        /// </summary>
        Unknown = 0,
        MX2 = 0x04C,
        MX3 = 0x0A8
    }

    public enum PositionType
    {
        Measure,
        Reference,
        Data,
    }

    public enum ReadingType
    {
        /// <summary>
        /// AdBA is 0, Thickness 55 and AmplitudeFidelity, the last member, 100. Inserting a member
        /// changes the integer of every member after it.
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
        /// Empty is 0 and is therefore what an unassigned ScanType field holds.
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
        /// TrueDepth is 0, HalfPath 1 and FullPath 2, and TrueDepth is the default.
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
        /// Values run from V at 0 through Erw at 6, numbered by position.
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
