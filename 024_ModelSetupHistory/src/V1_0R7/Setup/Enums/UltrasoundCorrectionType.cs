/*
 * Ultrasound correction choices: true depth, half path or full path.
 */
namespace ModelSetupHistory.V1_0R7.Setup.Enums
{
    public enum UltrasoundCorrectionType
    {
        TrueDepth = 0,
        HalfPath = 1,
        FullPath = 2,
    }
}
