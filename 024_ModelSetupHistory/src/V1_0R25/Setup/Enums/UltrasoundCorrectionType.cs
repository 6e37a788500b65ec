/*
 * Ultrasound correction modes, valued 0 to 2, with TrueDepth as the default.
 */
namespace ModelSetupHistory.V1_0R25.Setup.Enums
{
    public enum UltrasoundCorrectionType

    {

        TrueDepth = 0,

        HalfPath = 1,

        FullPath = 2,
    }
}
