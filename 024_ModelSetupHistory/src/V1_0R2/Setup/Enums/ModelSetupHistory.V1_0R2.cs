/*
 * Declares setup enumerations for application, module and platform identifiers, A-scan styles,
 * axes, cursors, data sources, gates, layouts, readings and units. ApplicationType, ModuleType and
 * PlatformType fix their hexadecimal values explicitly. The rest number members from zero by
 * position, so inserting or reordering a member changes the integer of every member after it.
 */
namespace ModelSetupHistory.V1_0R2.Setup.Enums
{
    public enum ApplicationType
    {
       /// <summary>
       /// Unknown is 0, the default of an unassigned field, and MXU is a fixed value.
       /// </summary>
       Unknown = 0,
       MXU = 0x00000015
    }

    public enum AscanAppearanceType
    {
        /// <summary>
        /// Values run from Hollow at 0 to Fill2Colors at 3.
        /// </summary>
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
        /// Numbered by position, Scan is 0, Amplitude 5 and Thickness 8.
        /// </summary>
        Scan,
        Index,
        Depth,
        Probe,
        Ultrasound,
        Amplitude,
        VirtualProbeApperture,
        ContextRefractedAnglesAngle,
        Thickness,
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
        /// Reference is 0, Measure 1 and Data 2, by position.
        /// </summary>
        Reference,
        Measure,
        Data,
    }

    public enum DataSourceType
    {
        /// <summary>
        /// Normal is 0 and MaximumThickness is 6.
        /// </summary>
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
        /// <summary>
        /// Values run from PresetEncoder1 at 0 through ClearData at 5.
        /// </summary>
        PresetEncoder1,
        PresetEncoder2,
        ToggleAcquisitionAnalysisState,
        EnableFiring,
        SaveData,
        ClearData,
    }

    public enum GateID
    {
        I,
        A,
        B,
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
        /// A through S take the values 0 to 4, MultiACS is 20, and MultiTFMSideEnd, the last
        /// member, is 26.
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
        MultiACS,
        TFMSideEnd,
        TFMTopEnd,
        TFMTopSideEnd,
        MultiTFMEnd,
        MultiTFMTopEnd,
        MultiTFMSideEnd,
    }

    public enum LineStyle
    {
        Solid,
        Dashed,
    }

    public enum ModuleType
    {
        /// <summary>
        /// The values are explicit, so member order does not set them. Unknown at 0 is the default,
        /// and an integer that matches no member still casts without error.
        /// </summary>
        Unknown = 0,
        PAG3_32x128 = 0x010012,
        PAG3_32x128PR = 0x010019,
        Freedom_32x128 = 0x010020,
        Freedom_16x128 = 0x010022,
        Freedom_16x64 = 0x010023,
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
        /// Unknown, at 0, is the default. MX2 and MX3 carry fixed hexadecimal values.
        /// </summary>
        Unknown = 0,
        MX2 = 0x04C,
        MX3 = 0x0A8
    }

    public enum ReadingType
    {
        /// <summary>
        /// AdBA is 0, Thickness 55, MaxPercent 89, DMaxPercent 90 and SmrCSC, the last member, 98.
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
        DMaxPercent,
        IMaxPercent,
        LambdaLongitudinal,
        LambdaTransversal,
        IDmr,
        TOFUr,
        TOFUm,
        TOFUmr,
        SmrCSC
    }

    public enum ScanType
    {
        /// <summary>
        /// Empty, at 0, is the default of an unassigned ScanType field.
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
        /// <summary>
        /// Metric, at 0, is the default UnitSystem.
        /// </summary>
        Metric,
        Imperial
    }
}
