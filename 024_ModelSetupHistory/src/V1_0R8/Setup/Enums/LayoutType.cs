/*
 * Layout kinds numbered contiguously from 0 to 26 with explicit values, so each integer stays the
 * same if members are reordered; A, 0, is the default.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum LayoutType
    {
        A = 0,
        B = 1,
        C = 2,
        R = 3,
        S = 4,
        AB = 5,
        AC = 6,
        AEnd = 7,
        AR = 8,
        AS = 9,
        ABS = 10,
        ACC = 11,
        ACS = 12,
        ABCS = 13,
        ACRS = 14,
        ASCalibrationEnvelope = 15,
        TFMEnd = 16,
        TFMTop = 17,
        TFMSide = 18,
        MultiAS = 19,
        MultiACS = 20,
        TFMSideEnd = 21,
        TFMTopEnd = 22,
        TFMTopSideEnd = 23,
        MultiTFMEnd = 24,
        MultiTFMTopEnd = 25,
        MultiTFMSideEnd = 26,
    }
}
