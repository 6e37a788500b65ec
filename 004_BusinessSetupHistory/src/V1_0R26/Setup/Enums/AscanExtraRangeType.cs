/*
 * Extra A-scan ranges; ContextGroupSetup.Equals requires an exact match, with None as the default.
 */
namespace BusinessSetupHistory.V1_0R26.Setup.Enums
{
    public enum AscanExtraRangeType { None, Range_0_10, Range_5_5, Range_10_10 }
}
