/*
 * Declares plain enumerations for reading kinds, scan kinds, display theme, thickness limits,
 * ultrasound correction and units, with no logic of their own. No member sets an explicit value,
 * so each takes the integer of its position, counting up from zero.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Enums
{
    public enum ReadingType
    {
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
        AmplitudeFidelity,
    }

    public enum ScanType
    {
        /// <summary>
        /// Empty is 0, which is also default(ScanType), so a field that is never assigned reads as
        /// Empty.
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
        /// TrueDepth is 0, HalfPath 1 and FullPath 2, so an unassigned field defaults to TrueDepth.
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
        /// Metric, as 0, is the value of an unassigned UnitSystem field.
        /// </summary>
        Metric,
        Imperial
    }
}
