/*
 * Three correction modes numbered 0 to 2, and TrueDepth is the zero default.
 */
namespace ModelSetupHistory.V1_0R21.Setup.Enums
{
    public enum UltrasoundCorrectionType

    {

        TrueDepth = 0,

        HalfPath = 1,

        FullPath = 2,
    }
}
