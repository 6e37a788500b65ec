/*
 * Enumerates the extra A-scan range options, with None as 0.
 */
namespace Minoza.BusinessCore
{
    public enum AscanExtraRangeType
    {
        None = 0,
        Range_0_10,
        Range_5_5,
        Range_10_10
    }
}
