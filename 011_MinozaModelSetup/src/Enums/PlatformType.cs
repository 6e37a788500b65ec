/*
 * Identifies the instrument platform by fixed numbers, with Unknown as zero.
 */
namespace Minoza.Model.Setup.Enums
{
    public enum PlatformType
    {
        Unknown = 0,
        MX = 71,
        MX2 = 76,
        SX = 116,
        MX3 = 168,
        DUET = 288,
        X4 = 315,
    }
}
