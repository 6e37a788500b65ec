/*
 * Application identifiers; a zero-initialised field reads as Unknown.
 */
namespace ModelSetupHistory.V1_0R1.Setup.Enums
{
    public enum ApplicationType
    {
       Unknown = 0,
       MXU = 0x00000015
    }
}
