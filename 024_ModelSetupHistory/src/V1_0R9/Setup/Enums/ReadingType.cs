/*
 * Lists the reading kinds for this setup format as explicitly numbered members running without
 * gaps from 0 to 98. Unlike the other enums in this folder, no member carries an XmlEnum
 * attribute, so XML serialization uses each member's name as spelled here, and renaming a member
 * changes what is written and read.
 */
namespace ModelSetupHistory.V1_0R9.Setup.Enums
{
    /// <summary>
    /// The same numbering as V1_0R4. From DMaxPercent on, V1_0R36 numbers each reading one higher.
    /// </summary>
    public enum ReadingType
    {
        /// <summary>
        /// Every value is given explicitly, so reordering members does not shift any number, and a
        /// new member must take an unused one.
        /// </summary>
        AdBA = 0,

        AdBr = 1,

        BdBB = 2,

        BdBr = 3,

        Dr = 4,

        Dm = 5,

        Dmr = 6,

        Ir = 7,

        Im = 8,

        Imr = 9,

        Pr = 10,

        Pm = 11,

        Pmr = 12,

        Sr = 13,

        Sm = 14,

        Smr = 15,

        TOFDr = 16,

        TOFDm = 17,

        TOFDmr = 18,

        Ur = 19,

        Um = 20,

        Umr = 21,

        IUmr = 22,

        PercentR = 23,

        PercentM = 24,

        PercentMR = 25,

        PercentUr = 26,

        PercentUm = 27,

        MaterialLoss = 28,

        Tmin = 29,

        TminZ = 30,

        AngleTmin = 31,

        AngleTminZ = 32,

        ITmin = 33,

        ITminZ = 34,

        STmin = 35,

        STminZ = 36,

        APercent = 37,

        APercentR = 38,

        BPercent = 39,

        BPercentR = 40,

        IPercent = 41,

        APosition = 42,

        BPosition = 43,

        IPosition = 44,

        DAPosition = 45,

        DBPosition = 46,

        LAPosition = 47,

        LBPosition = 48,

        PAPosition = 49,

        PBPosition = 50,

        RAPosition = 51,

        RBPosition = 52,

        SAPosition = 53,

        SBPosition = 54,

        Thickness = 55,

        ViAPosition = 56,

        ViBPosition = 57,

        VsAPosition = 58,

        VsBPosition = 59,

        IwPosition = 60,

        AWSA = 61,

        AWSB = 62,

        AWSC = 63,

        AWSD = 64,

        AWSCL = 65,

        APercentCurve = 66,

        AdBCurve = 67,

        MaxAPercentCurve = 68,

        MaxAdBCurve = 69,

        BPercentCurve = 70,

        BdBCurve = 71,

        MaxBPercentCurve = 72,

        MaxBdBCurve = 73,

        ERS = 74,

        EnvelopePercent = 75,

        EnvelopePosition = 76,

        EnvelopeThreeDecibels = 77,

        EnvelopeSixDecibels = 78,

        EnvelopeTwelveDecibels = 79,

        EnvelopeTwentyDecibels = 80,

        ScaleFactor = 81,

        X1 = 82,

        X2 = 83,

        L = 84,

        Z1 = 85,

        Z2 = 86,

        H = 87,

        htRatio = 88,

        /// <summary>
        /// MaxPercent, at 89, is the last reading whose number matches V1_0R36 as well as V1_0R4.
        /// </summary>
        MaxPercent = 89,

        /// <summary>
        /// DMaxPercent is 90 here but 91 in V1_0R36, where MaxPercentZ takes 90.
        /// </summary>
        DMaxPercent = 90,

        /// <summary>
        /// For example, IMaxPercent is 91 here and 92 in V1_0R36, so a raw 91 read with V1_0R36
        /// numbering would mean DMaxPercent instead.
        /// </summary>
        IMaxPercent = 91,

        LambdaLongitudinal = 92,

        LambdaTransversal = 93,

        IDmr = 94,

        TOFUr = 95,

        TOFUm = 96,

        TOFUmr = 97,

        /// <summary>
        /// SmrCSC, at 98, is the last value. V1_0R36 readings numbered 100 and above have no match
        /// here.
        /// </summary>
        SmrCSC = 98,
    }
}
