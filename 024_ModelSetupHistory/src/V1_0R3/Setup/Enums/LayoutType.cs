/*
 * Twenty-seven layout kinds with implicit values, so each member's number is its position counted
 * from zero. Inserting a member renumbers every member that follows it.
 */
namespace ModelSetupHistory.V1_0R3.Setup.Enums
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
        MultiACS,
        TFMSideEnd,
        TFMTopEnd,
        TFMTopSideEnd,
        MultiTFMEnd,
        MultiTFMTopEnd,
        MultiTFMSideEnd,
    }
}
