/*
 * Names only 0, as Unknown, and 21, so any other integer cast here matches no member.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum ApplicationType

    {

        Unknown = 0,

        MXU = 21,
    }
}
