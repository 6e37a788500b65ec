/*
 * Layout kinds numbered implicitly from 0 in declared order, so A is 0 and MultiAB, the last, is
 * 30. New members must go at the end to keep existing numeric values, and the trailing comma is
 * allowed.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Enums
{
    public enum LayoutType
    {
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
}
