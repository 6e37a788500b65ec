/*
 * Thirty-six layout kinds with implicit values 0 to 35 in declaration order, so inserting a member
 * renumbers every later one; MultiAB, last, is 35.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Enums
{
  public enum LayoutType {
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
    ABC,
    ABCS,
    ACRS,
    ASCalibrationEnvelope,
    BSA,
    TFMEnd,
    TFMTop,
    TFMSide,
    MultiAS,
    MultiABC,
    MultiABS,
    MultiABSPA,
    MultiACS,
    TFMSideEnd,
    TFMTopEnd,
    TFMTopEndA,
    TFMTopSideEnd,
    MultiTFMEnd,
    MultiTFMTopEnd,
    MultiTFMTopEndA,
    MultiTFMSideEnd,
    TFMAEnd,
    MultiAB
  }
}
