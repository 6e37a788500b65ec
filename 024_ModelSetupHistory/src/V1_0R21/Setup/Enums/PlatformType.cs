/*
 * Names only 0, as Unknown, plus two scattered values, so any other integer matches no member.
 */
namespace ModelSetupHistory.V1_0R21.Setup.Enums
{
    public enum PlatformType

    {

        Unknown = 0,

        MX2 = 76,

        MX3 = 168,
    }
}
