/*
 * Numbers every reading kind as a flat enum, backed by int, with no methods. Values 0 to 105 are
 * grouped by name pattern, such as r, m, mr triples, Z-form pairs and A/B pairs, so related
 * members sit at small, fixed offsets within a group. Values 106 to 655 instead follow
 * case-sensitive alphabetical order. Several names also appear in other enums of this namespace
 * with different numbers, so a number means a reading only within this enum.
 */
namespace Minoza.Model.Setup.Enums
{
    /// <summary>
    /// Values run 0 to 655 with no gaps. Members must keep their numbers, because a cast sees the
    /// number and not the name.
    /// </summary>
    public enum ReadingType
    {
        /// <summary>
        /// AdBA is 0, so default(ReadingType) and any zeroed field read as AdBA.
        /// </summary>
        AdBA = 0,

        /// <summary>
        /// The A names and their B partners sit two apart, e.g. AdBA 0 to BdBB 2 and AdBr 1 to BdBr
        /// 3.
        /// </summary>
        AdBr = 1,

        BdBB = 2,

        BdBr = 3,

        /// <summary>
        /// Dr, Dm, Dmr open six r, m, mr triples in the order D, I, P, S, TOFD, U, each three
        /// apart: Dr 4, Ir 7, Pr 10, Sr 13, TOFDr 16, Ur 19.
        /// </summary>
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

        /// <summary>
        /// IUmr at 22 sits right after the U triple and has no r or m partner; IDmr, by contrast,
        /// is at 95.
        /// </summary>
        IUmr = 22,

        /// <summary>
        /// PercentR, PercentM and PercentMR (23 to 25) spell the suffix in capitals, unlike Dmr or
        /// Umr, so a suffix match on "mr" finds them only if case is ignored.
        /// </summary>
        PercentR = 23,

        PercentM = 24,

        PercentMR = 25,

        /// <summary>
        /// PercentUr and PercentUm at 26 and 27 have no PercentUmr member, so the triple pattern
        /// stops at two here.
        /// </summary>
        PercentUr = 26,

        PercentUm = 27,

        MaterialLoss = 28,

        /// <summary>
        /// Tmin through STminZ (29 to 36) come in pairs of a name and its Z form, each pair two
        /// apart: Tmin 29, AngleTmin 31, ITmin 33, STmin 35.
        /// </summary>
        Tmin = 29,

        TminZ = 30,

        AngleTmin = 31,

        AngleTminZ = 32,

        ITmin = 33,

        ITminZ = 34,

        STmin = 35,

        STminZ = 36,

        /// <summary>
        /// APercent, APercentR, BPercent, BPercentR and IPercent run 37 to 41; IPercent has no R
        /// partner, so 41 is followed straight by APosition.
        /// </summary>
        APercent = 37,

        APercentR = 38,

        BPercent = 39,

        BPercentR = 40,

        IPercent = 41,

        /// <summary>
        /// APosition, BPosition, IPosition list gates as A, B, I, but GateID numbers them I 0, A 1,
        /// B 2; adding a GateID value to 42 lands on the wrong reading, e.g. GateID.A (1) gives 43,
        /// BPosition.
        /// </summary>
        APosition = 42,

        BPosition = 43,

        IPosition = 44,

        /// <summary>
        /// DAPosition to VsBPosition (45 to 59) are A/B pairs for the prefixes D, L, P, R, S, Vi,
        /// Vs, each B one above its A, e.g. LAPosition 47 and LBPosition 48; Thickness is wedged at
        /// 55 between SBPosition and ViAPosition.
        /// </summary>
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

        /// <summary>
        /// Thickness is 55, far from the other thickness readings such as CScanThickness 203 or
        /// ThicknessMinimum 568, which lie in the alphabetical block.
        /// </summary>
        Thickness = 55,

        ViAPosition = 56,

        ViBPosition = 57,

        VsAPosition = 58,

        VsBPosition = 59,

        /// <summary>
        /// IwPosition at 60 stands alone between the Vs pair and the AWS group; IW is a separate
        /// member at 406.
        /// </summary>
        IwPosition = 60,

        /// <summary>
        /// AWSA to AWSD are consecutive (61 to 64), so AWSA plus 2 is AWSC; AWSCL comes after AWSD
        /// at 65, not right after AWSC.
        /// </summary>
        AWSA = 61,

        AWSB = 62,

        AWSC = 63,

        AWSD = 64,

        AWSCL = 65,

        /// <summary>
        /// APercentCurve to MaxAdBCurve (66 to 69) have B twins at 70 to 73, each exactly four
        /// higher, e.g. AdBCurve 67 and BdBCurve 71.
        /// </summary>
        APercentCurve = 66,

        AdBCurve = 67,

        MaxAPercentCurve = 68,

        MaxAdBCurve = 69,

        BPercentCurve = 70,

        BdBCurve = 71,

        MaxBPercentCurve = 72,

        MaxBdBCurve = 73,

        ERS = 74,

        /// <summary>
        /// EnvelopePercent to EnvelopeTwentyDecibels fill 75 to 80; the decibel members rise from
        /// 77 to 80 in the order three, six, twelve, twenty.
        /// </summary>
        EnvelopePercent = 75,

        EnvelopePosition = 76,

        EnvelopeThreeDecibels = 77,

        EnvelopeSixDecibels = 78,

        EnvelopeTwelveDecibels = 79,

        EnvelopeTwentyDecibels = 80,

        ScaleFactor = 81,

        /// <summary>
        /// X1, X2, L, Z1, Z2, H and htRatio (82 to 88) are distinct from the single-letter X, Y and
        /// Z members at 642, 649 and 654.
        /// </summary>
        X1 = 82,

        X2 = 83,

        L = 84,

        Z1 = 85,

        Z2 = 86,

        H = 87,

        htRatio = 88,

        MaxPercent = 89,

        /// <summary>
        /// MaxPercentZ takes 90, so DMaxPercent through SmrCSC sit one higher than in V1_0R4, R5
        /// and R6. Convert between versions by name.
        /// </summary>
        MaxPercentZ = 90,

        DMaxPercent = 91,

        IMaxPercent = 92,

        LambdaLongitudinal = 93,

        LambdaTransversal = 94,

        /// <summary>
        /// IDmr at 95 carries the mr suffix outside the 4 to 21 triples, and TOFUr, TOFUm, TOFUmr
        /// follow at 96 to 98 in the same r, m, mr order.
        /// </summary>
        IDmr = 95,

        TOFUr = 96,

        TOFUm = 97,

        TOFUmr = 98,

        SmrCSC = 99,

        /// <summary>
        /// AmplitudeFidelity through BdBCurveG (100 to 105) have no member in V1_0R4, R5 or R6, so
        /// converting them to those versions finds no target.
        /// </summary>
        AmplitudeFidelity = 100,

        HardnessDepth = 101,

        /// <summary>
        /// The G curves have no Max forms, so the step to them is not constant: APercentCurve 66
        /// becomes 102 (+36) but BPercentCurve 70 becomes 104 (+34); map by name.
        /// </summary>
        APercentCurveG = 102,

        AdBCurveG = 103,

        BPercentCurveG = 104,

        BdBCurveG = 105,

        /// <summary>
        /// From here to ZoneAmplitude at 655, names run in ordinal, case-sensitive alphabetical
        /// order, which puts AFineTmin before AboveLateralAmplitude because capital F sorts before
        /// lower-case b. Inserting a name at its sorted place would renumber every member after it;
        /// a new member takes 656.
        /// </summary>
        AFineTmin = 106,

        /// <summary>
        /// This zone form spells out Zone, unlike TminZ at 30; RFineTminZone at 475 follows the
        /// same spelling.
        /// </summary>
        AFineTminZone = 107,

        AboveLateralAmplitude = 108,

        AbsouluteMinimumThickness = 109,

        AcquisitionRate = 110,

        AcurveAmplitude = 111,

        AcurveAmplitudeEcho = 112,

        AcurveFlaw = 113,

        AcurveFlawEcho = 114,

        AdvancedUltrasoundPosition = 115,

        AmpIntersectionFromDgsDb = 116,

        AmpIntersectionFromDgsDbNotModified = 117,

        AmpIntersectionFromDgsModified = 118,

        AmpIntersectionFromDgsPercent = 119,

        /// <summary>
        /// Amplitude is 120 here but 0 in AxisType, so converting between the two enums must go by
        /// name.
        /// </summary>
        Amplitude = 120,

        AmplitudeAbsolute = 121,

        AmplitudeAllMAPS = 122,

        AmplitudeEcho = 123,

        AmplitudeEchoAllMAPS = 124,

        AmplitudeEnvelope = 125,

        AmplitudeFlaw = 126,

        AmplitudeFlawAllMAPS = 127,

        AmplitudeGateA = 128,

        AmplitudeGateB = 129,

        AmplitudeMax = 130,

        AmplitudePeakGateB = 131,

        AmplitudePercentage = 132,

        AmplitudeRatioB = 133,

        AmplitudeReferenceToMaxEF = 134,

        AmplitudeReferenceToMaxUS = 135,

        AnyTmin = 136,

        AnyTminTminSmaxDmax = 137,

        AnyTminTminTmax = 138,

        AnyTminZone = 139,

        AnyTminZoneTminZoneSmaxZoneDmaxZone = 140,

        AnyTminZoneTminZoneTmaxZone = 141,

        Arrival = 142,

        ArrivalFlaw = 143,

        ArrivalN1 = 144,

        ArrivalN2 = 145,

        ArrivalN3 = 146,

        ArrivalN4 = 147,

        Ascan = 148,

        AscanCursorLevel = 149,

        Attenuation = 150,

        Aws = 151,

        AwsDac = 152,

        AwsNdl = 153,

        BackScatter = 154,

        BackWallIndicationDepth = 155,

        BackWallIndicationProjectedDepth = 156,

        Beam = 157,

        BeamAngle = 158,

        BeamCenterPositionDepth = 159,

        BeamCenterPositionXvalue = 160,

        BeamCenterPositionZvalue = 161,

        BelowLateralAmplitude = 162,

        BoxAScan = 163,

        BoxGateAbsoluteAmplitude = 164,

        BoxGateAmplitude = 165,

        BoxGateMinAmplitude = 166,

        BoxGateMinPositiveAmplitude = 167,

        BoxGatePeakToPeakAmplitude = 168,

        BoxGatePeakToPeakPositiveAmplitude = 169,

        BoxGateTofMaxAmplitudeZoneSample = 170,

        BoxGateTofMaxAmplitudeZoneTime = 171,

        BoxGateTofMaxPositiveAmplitude = 172,

        BoxGateTofMinNegativeAmplitude = 173,

        BoxGateTofPeakToPeakAmplitude = 174,

        Bscan = 175,

        /// <summary>
        /// C is 176 here, while LayoutType.C is 2; the shared name carries no shared number.
        /// </summary>
        C = 176,

        CScanAmplitude = 177,

        CScanAmplitudePercentSoftGain = 178,

        CScanAmplitudeReverseSide = 179,

        CScanAmplitudeSoftGain = 180,

        CScanAmplitudeToReferenceLevelPercent = 181,

        CScanAreaRatio = 182,

        CScanDamagePosition = 183,

        CScanDamagePositionWithEchoPositionAsCoordinateReference = 184,

        CScanGateAAmpOccurence = 185,

        CScanGateAAmpOccurenceWithActiveGain = 186,

        CScanGateAmplitude = 187,

        CScanGateAmplitudeDb = 188,

        CScanGatePosition = 189,

        CScanLossOfThicknessPosition = 190,

        CScanMaximumIndexPosition = 191,

        CScanMaximumScanPosition = 192,

        CScanMaximumValue = 193,

        CScanMeanValue = 194,

        CScanMinimumIndexPosition = 195,

        CScanMinimumScanPosition = 196,

        CScanMinimumValue = 197,

        CScanNormalizedSensitivitySoftGain = 198,

        CScanReversePosition = 199,

        CScanReverseWithFixedAreaShiftedToLeftPosition = 200,

        CScanSizingCurveFloatingSG = 201,

        CScanStandardDeviation = 202,

        CScanThickness = 203,

        CScanThicknessFromGate1 = 204,

        CScanThicknessFromGateA = 205,

        CScanThicknessFromReflectorAngle0 = 206,

        CScanThicknessFromReflectorMaxAmp = 207,

        CScanThicknessFromReflectorMinAmp = 208,

        CScanThicknessFromRoofAngle0 = 209,

        CScanX = 210,

        CScanY = 211,

        CScanZ = 212,

        CircleBeginDeflection = 213,

        CircleBeginSoundpath = 214,

        CircleEndDeflection = 215,

        CircleEndSoundpath = 216,

        CirclePositionBy12db = 217,

        CirclePositionBy20db = 218,

        CirclePositionBy6db = 219,

        CirclePositionByMax = 220,

        CirclePositionByMaxX = 221,

        CirclePositionByMaxZ = 222,

        CircleXAx = 223,

        CircleXLx = 224,

        CompressionalRefractionAngle = 225,

        CrossHaz = 226,

        CrossLeft = 227,

        CrossRight = 228,

        CurveValueDgs = 229,

        CycleCount = 230,

        CycleEnd = 231,

        CycleStart = 232,

        DaCodPos = 233,

        DamagePositionInFirstTakeOff = 234,

        DamageStartEndPosition = 235,

        DataIndex = 236,

        DataScan = 237,

        DataUltrasound = 238,

        DbIntersectionDgs = 239,

        DefectDepthFromClosestPointOfCollectedTOFData = 240,

        DefectSurfaceAtDepthBetweenCursors = 241,

        Depth = 242,

        Depth1 = 243,

        Depth2 = 244,

        DepthDifference = 245,

        DepthEcho = 246,

        DepthForEcho = 247,

        DepthForMaxEcho = 248,

        DepthFromReflector = 249,

        DepthFromReflectorFmcPhase = 250,

        DepthFromSurface = 251,

        DepthFromSurfaceFmcPhase = 252,

        DepthIn = 253,

        DepthInWeld = 254,

        DepthPosition = 255,

        DepthSizing = 256,

        DepthSizingBelowLowest = 257,

        DepthSizingToGate0 = 258,

        DepthSizingToReference = 259,

        DigitizingOffsetFirstPoint = 260,

        DigitizingOffsetLastPoint = 261,

        Echo1Amplitude = 262,

        Echo1Position = 263,

        Echo1Width = 264,

        Echo2Amplitude = 265,

        Echo2Position = 266,

        Echo2Width = 267,

        Echo3Amplitude = 268,

        Echo3Position = 269,

        Echo3Width = 270,

        Echo4Amplitude = 271,

        Echo4Position = 272,

        Echo4Width = 273,

        EchoCount = 274,

        EchoToEcho = 275,

        EchoToEchoFlaw = 276,

        EchoToEchoSourceA = 277,

        EchoToEchoSourceB = 278,

        EchoToEchoThickness = 279,

        EchodynamicDecay = 280,

        EchodynamicQueryProbe = 281,

        EfficiencyAmp = 282,

        EfficiencyWidth = 283,

        EncoderIndexPosition = 284,

        EncoderScanPosition = 285,

        Envelop = 286,

        EquivSizeA1DAC = 287,

        EquivSizeA1DACC = 288,

        EquivSizeA23SDH = 289,

        EquivSizeA2DAC = 290,

        EquivSizeA2DACC = 291,

        EquivSizeA2IDAC = 292,

        EquivSizeA45SDH = 293,

        EquivSizeArea = 294,

        EquivSizeGroAC = 295,

        EquivSizeI2DAC = 296,

        EquivSizeI2DACC = 297,

        EquivSizeIDAC = 298,

        EquivSizeIIDAC = 299,

        EquivSizeIIDACA = 300,

        EquivSizeIIDACC = 301,

        EquivSizeIPDAC = 302,

        EquivSizeIPDACA = 303,

        EquivSizeIPDACC = 304,

        /// <summary>
        /// Expectedlength has a lower-case l, and FMC_TFM follows it because ordinal order puts
        /// capitals before lower-case letters, so FMC_TFM (306) precedes FallTime (307).
        /// </summary>
        Expectedlength = 305,

        FMC_TFM = 306,

        FallTime = 307,

        FlawDepth = 308,

        FlawIndex = 309,

        FlawLengthAllMAPS = 310,

        FlawScan = 311,

        FlawUltrasound = 312,

        FrequencyRatio = 313,

        FromPrimaryOrLastBounceAtCorrectionMeasure = 314,

        FromPrimaryPosition = 315,

        FrontSurfaceIndicationCenterOfGravityDepth = 316,

        FullWaveA = 317,

        Ga = 318,

        Gain = 319,

        Gate1Amplitude = 320,

        Gate1Position = 321,

        Gate1Width = 322,

        Gate2Amplitude = 323,

        Gate2Position = 324,

        Gate2Width = 325,

        Gate3Amplitude = 326,

        Gate3Position = 327,

        Gate3Width = 328,

        /// <summary>
        /// GateAAmplitude to GateDTime (329 to 338) follow the letters A, B, C, D in sorted order,
        /// so the GateI members come after them, not first as in GateID.
        /// </summary>
        GateAAmplitude = 329,

        GateAPeakAmplitude = 330,

        GateATime = 331,

        GateBAmplitude = 332,

        GateBPeakAmplitude = 333,

        GateBTime = 334,

        GateCAmplitude = 335,

        GateCTime = 336,

        GateDAmplitude = 337,

        GateDTime = 338,

        GateIAmplitude = 339,

        GateIAmplitudeDb = 340,

        GateIAmplitudeReview = 341,

        GateIAmplitudeToAws = 342,

        GateIAmplitudeToCurve = 343,

        GateIAmplitudeToCurveDb = 344,

        GateIAmplitudeToDac = 345,

        GateIAmplitudeToDgs = 346,

        GateIAmplitudeToReference = 347,

        GateIAmplitudeToTcg = 348,

        GateIDepth = 349,

        GateIEquivalentReflectorSize = 350,

        GateIFlawDepthEnd = 351,

        GateIFlawDepthStart = 352,

        GateIFlawHeight = 353,

        GateIFlawIndexEnd = 354,

        GateIFlawIndexStart = 355,

        GateIFlawLength = 356,

        GateIFlawScanEnd = 357,

        GateIFlawScanStart = 358,

        /// <summary>
        /// The GateII members (359 to 378) sit inside the GateI run because GateII sorts before
        /// GateIP, so GateIPeakAmplitude (379) comes after GateIITimeOfFlight (378).
        /// </summary>
        GateIIAmplitude = 359,

        GateIIAmplitudeDb = 360,

        GateIIAmplitudeReview = 361,

        GateIIAmplitudeToAws = 362,

        GateIIAmplitudeToCurve = 363,

        GateIIAmplitudeToCurveDb = 364,

        GateIIAmplitudeToDac = 365,

        GateIIAmplitudeToDgs = 366,

        GateIIAmplitudeToReference = 367,

        GateIIAmplitudeToTcg = 368,

        GateIIDepth = 369,

        GateIIEquivalentReflectorSize = 370,

        GateIIPeakAmplitude = 371,

        GateIIProbeDistance = 372,

        GateIIRelativeDepth = 373,

        GateIIRelativeSoundPath = 374,

        GateIIScanABGateLevelPercent = 375,

        GateIISoundPath = 376,

        GateIISurfaceDistance = 377,

        GateIITimeOfFlight = 378,

        GateIPeakAmplitude = 379,

        GateIPosition = 380,

        GateIProbeDistance = 381,

        GateIReferenceDepth = 382,

        GateIRelativeDepth = 383,

        GateIRelativeSoundPath = 384,

        GateIScanABGateLevelPercent = 385,

        GateISoundPath = 386,

        GateISurfaceDistance = 387,

        GateITime = 388,

        GateITimeOfFlight = 389,

        GateIWeldDepth = 390,

        GateIWeldLeg = 391,

        GateIWeldSoundPath = 392,

        GateIWeldSurfaceDistance = 393,

        GateIWidth = 394,

        GateJAmplitude = 395,

        GatedAmplitude = 396,

        GatedLocation = 397,

        Gd = 398,

        GroupTotalAmplitude = 399,

        IE1Amplitude = 400,

        IE1Position = 401,

        IE1Width = 402,

        IE2Amplitude = 403,

        IE2Position = 404,

        IE2Width = 405,

        IW = 406,

        InRuleCScanMinAmp = 407,

        InRuleVolumeMinAmpPercent = 408,

        IndexA = 409,

        IndexABIndicationDepth = 410,

        IndexAIndicationAmplitudePercent = 411,

        IndexSpeed = 412,

        InterfaceAmplitude = 413,

        InterfaceDepth = 414,

        InterfaceEchoCount = 415,

        InterfaceSoundPath = 416,

        InterfaceTimeOfFlight = 417,

        IntersectionSoundpathFromBeamIndex = 418,

        LOSSLossDisplay = 419,

        LegNumbersAtPrimary = 420,

        LegNumbersAtSecondary = 421,

        Length = 422,

        LowToHighFrequency = 423,

        LxandAxMeasurementFromBeamIndex = 424,

        MaterialLossWithW2 = 425,

        /// <summary>
        /// Material_Path (426) follows MaterialLossWithW2 (425) because L sorts before the
        /// underscore in ordinal order.
        /// </summary>
        Material_Path = 426,

        MaximumAmplitudeX = 427,

        MeasurementFromBeamIndex = 428,

        MeasurementHazValue = 429,

        MeasurementPeakValue = 430,

        MeasurementValueInWeld = 431,

        /// <summary>
        /// MinThickness (432) and MinimumThickness (435) are distinct members;
        /// DataSourceType.MinimumThickness is 5, so the shared name maps to different numbers
        /// there.
        /// </summary>
        MinThickness = 432,

        MinWallMcCallion = 433,

        MinWallMichelson = 434,

        MinimumThickness = 435,

        MinimumThicknessDetailedReading = 436,

        MinimumThicknessInZone = 437,

        MinimumThicknessLiftoffReading = 438,

        MinimumThicknessMaterialMappingDetailedReading = 439,

        MinimumThicknessMaterialMappingLiftoffReading = 440,

        MinimumThicknessMaterialMappingReading = 441,

        MinimumThicknessReading = 442,

        /// <summary>
        /// NOT_Defined is an ordinary member at 443, sorted among the N names; it is not zero, so
        /// it is never the default value.
        /// </summary>
        NOT_Defined = 443,

        NOT_DefinedPercent = 444,

        NumberOfPointsPerLongitudinalWavelength = 445,

        NumberOfPointsPerTransverseWavelength = 446,

        OutOfRuleCScanMaxAmp = 447,

        OutputParameter1 = 448,

        OutsideRuleVolumeMaxAmpPercent = 449,

        PeakAmplitude = 450,

        PeakPosition = 451,

        PeakSignalAmpIntersectionDgs = 452,

        PeakToPeak = 453,

        PeakToPeakAmplitude = 454,

        PeakToPeakMinimumThickness = 455,

        PeakToPeakMinimumThicknessInWindow = 456,

        PeakToPeakThickness = 457,

        PercentSignalIntersectionDgs = 458,

        PhaseInversion = 459,

        PhaseInversionEnvelope = 460,

        PhaseInversionMinimumThickness = 461,

        PhaseInversionMinimumThicknessInWindow = 462,

        PhaseSpeed = 463,

        PlusWidth10Db = 464,

        PreciceChange = 465,

        Probablepositionofvolumetricdefectbyfilter = 466,

        ProbeIndexOffset = 467,

        ProjectedDepth = 468,

        ProjectedDepthFmcPhase = 469,

        PulseRepetitionFrequency = 470,

        PulseWidth = 471,

        /// <summary>
        /// READING_NEW sits at 472 by sort order, between PulseWidth and RFCrossOver, not at the
        /// end of the enum.
        /// </summary>
        READING_NEW = 472,

        RFCrossOver = 473,

        /// <summary>
        /// RFineTmin and RForceTmin, each with a Zone partner, fill 474 to 477 and come before
        /// RecordingPosition because capital F precedes lower-case e.
        /// </summary>
        RFineTmin = 474,

        RFineTminZone = 475,

        RForceTmin = 476,

        RForceTminZone = 477,

        RecordingPosition = 478,

        ReferenceAmplitude = 479,

        ReferenceHardness = 480,

        ReflectorGatePercentA = 481,

        ReflectorTfmZone = 482,

        ReverseAmplitudePosition = 483,

        RiseTime = 484,

        ScanIndexFirstEdgePosition = 485,

        ScanSpeed = 486,

        ScanTofdDelta = 487,

        ScanTofdMeasure = 488,

        ScanTofdReference = 489,

        SelectedAngle = 490,

        SignalIntersectionFromDgsDb = 491,

        SignalToNoiseRatio = 492,

        SingleContextCscan = 493,

        SizingDgs = 494,

        Skip1 = 495,

        Skip2 = 496,

        SkipDistance = 497,

        Sound = 498,

        SoundPath = 499,

        SoundPathFlaw = 500,

        SoundPathFmcPhase = 501,

        SoundVelocity = 502,

        /// <summary>
        /// Soundpath1 and Soundpath2 (503, 504) use a lower-case p and so sort after SoundVelocity
        /// (502), apart from SoundPath at 499.
        /// </summary>
        Soundpath1 = 503,

        Soundpath2 = 504,

        SourceAmplitudePercentOnGate1 = 505,

        SourceAmplitudePercentOnGate2 = 506,

        SourceDepthOnGate1 = 507,

        SourceDepthOnGate2 = 508,

        SourceDepthOnGate3 = 509,

        SourceProjectedDepthOnGate1 = 510,

        SourceProjectedDepthOnGate2 = 511,

        SourceProjectedDepthOnGate3 = 512,

        SourceProjectedDepthOnGate4 = 513,

        SourceSkipOnGate1 = 514,

        SourceSkipOnGate2 = 515,

        SourceSkipOnGate3 = 516,

        SourceSkipOnGate4 = 517,

        SourceSpecific = 518,

        SourceThickness = 519,

        StartCrossing = 520,

        /// <summary>
        /// TfmAmplitude through TfmWidth (521 to 560) are spelled Tfm, while TotalFocusingMethod
        /// (615) and FMC_TFM (306) lie elsewhere in the order.
        /// </summary>
        TfmAmplitude = 521,

        TfmAmplitudeAdapted = 522,

        TfmAmplitudeDb = 523,

        TfmAmplitudeGate1 = 524,

        TfmAmplitudeGate2 = 525,

        TfmAmplitudeIG = 526,

        TfmAmplitudeReview = 527,

        TfmAmplitudeToReference = 528,

        TfmBeamIndexGate1 = 529,

        TfmBeamIndexGate2 = 530,

        TfmCscanAmplitude = 531,

        TfmCscanAmplitudePeak = 532,

        TfmCscanAmplitudeWithFlaw = 533,

        TfmCscanAmplitudeWithoutFlaw = 534,

        TfmCscanSignalToNoise = 535,

        TfmCscanSignalToNoiseAverageAmplitude = 536,

        TfmCscanSignalToNoiseAverageThickness = 537,

        TfmCscanStatistics = 538,

        TfmCscanTof = 539,

        TfmDepthGate2 = 540,

        TfmDepthIG = 541,

        TfmEchoToEcho = 542,

        TfmEchoToEchoGateA = 543,

        TfmGateIAmplitude = 544,

        TfmGatedAmplitude = 545,

        TfmPeakAmplitude = 546,

        TfmPeakDepth = 547,

        TfmPeakIndexPosition = 548,

        TfmPhase = 549,

        TfmPhaseAdapted = 550,

        TfmPhaseInversion = 551,

        TfmPhaseInversionEnvelope = 552,

        TfmPng = 553,

        TfmSkip1 = 554,

        TfmThickness = 555,

        TfmThicknessFalling = 556,

        TfmThicknessRising = 557,

        TfmTimeOfFlight = 558,

        TfmTrueDepth = 559,

        TfmWidth = 560,

        Thickness1 = 561,

        Thickness2 = 562,

        ThicknessAdapted = 563,

        ThicknessAdaptedEcho = 564,

        ThicknessAllMAPS = 565,

        ThicknessEcho = 566,

        ThicknessMaximum = 567,

        ThicknessMinimum = 568,

        ThicknessReview = 569,

        TimeAgressiveWaveDamping = 570,

        TimeInspectionElapsedTime = 571,

        TimeInspectionTime = 572,

        TimeOfFlight = 573,

        TimeOfFlightCrossingA = 574,

        TimeOfFlightCrossingB = 575,

        TimeOfFlightCrossingI = 576,

        TimeOfFlightDiffraction = 577,

        TimeOfFlightDiffractionCompressional = 578,

        TimeOfFlightDiffractionShear = 579,

        TimeOfFlightFixed = 580,

        TimeOfFlightFlaw = 581,

        TimeOfFlightFullWaveA = 582,

        TimeOfFlightFullWaveB = 583,

        TimeOfFlightFullWaveC = 584,

        TimeOfFlightFullWaveI = 585,

        TimeOfFlightPeakI = 586,

        TimeSizing = 587,

        TimeSizingBelowLowest = 588,

        TimeSizingToGate0 = 589,

        TimeSizingToReference = 590,

        /// <summary>
        /// The Tofd members (591 to 607) use mixed case, so they stand apart from TOFDr, TOFDm and
        /// TOFDmr at 16 to 18.
        /// </summary>
        Tofd = 591,

        TofdAmplitude = 592,

        TofdBackWallTime = 593,

        TofdForBackWallIndication = 594,

        TofdIn = 595,

        TofdLateralTime = 596,

        TofdLevelHeight = 597,

        TofdNegativeAmp = 598,

        TofdPeakToPeak = 599,

        TofdPositiveAmp = 600,

        TofdThicknessAtNegativeAmp = 601,

        TofdThicknessAtPositiveAmp = 602,

        TofdThicknessAtWaveCrossing = 603,

        TofdThicknessIn = 604,

        TofdThicknessTotal = 605,

        TofdTotal = 606,

        TofdTotalInTenthOfNanosecond = 607,

        TomographyAmplitude = 608,

        TomographyBeamIndex = 609,

        TomographyBeamNumber = 610,

        TomographyDepth = 611,

        TomographyIndexPosition = 612,

        TomographyScanPosition = 613,

        TomographySoundPath = 614,

        TotalFocusingMethod = 615,

        TrackedPropertyAttenuationLossCalPage = 616,

        TrackedPropertyShear = 617,

        TrackedPropertyWireDia = 618,

        TransmissionAmplitude = 619,

        TransmissionAmplitudeDb = 620,

        TrueDepth = 621,

        TrueDepthEnvelope = 622,

        TrueDepthMinimum = 623,

        TrueDepthMinimumInWindow = 624,

        Txt = 625,

        UsMeasurement = 626,

        Velocity = 627,

        Velocity1 = 628,

        Velocity1Longitudinal = 629,

        Velocity2 = 630,

        Velocity2Longitudinal = 631,

        VelocityRatio = 632,

        VolumeDefectLength = 633,

        VolumeReverseAmplitudePosition = 634,

        WallLossPercentage = 635,

        WallLossThickness = 636,

        WallLossTo2ndPositionLeft = 637,

        WaterPath = 638,

        WaveformTmin = 639,

        WaveformTminZone = 640,

        WeldDepth = 641,

        /// <summary>
        /// X, Y and Z sit at 642, 649 and 654, each followed by its compound names, e.g. XY 647 and
        /// XZ 648 after XReferenceFixedArea.
        /// </summary>
        X = 642,

        XDeltaFixedArea = 643,

        XMeasureFixedArea = 644,

        XPosition = 645,

        XReferenceFixedArea = 646,

        XY = 647,

        XZ = 648,

        Y = 649,

        Y1 = 650,

        Y2 = 651,

        YPosition = 652,

        YZ = 653,

        Z = 654,

        /// <summary>
        /// ZoneAmplitude at 655 is the highest value; any int above it, or below 0, casts to an
        /// unnamed ReadingType for which Enum.IsDefined returns false.
        /// </summary>
        ZoneAmplitude = 655,
    }
}
