/*
 * Names five scan kinds numbered 0 to 4, with Empty at zero as the default value.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum ScanType

    {

        Empty = 0,

        AScan = 1,

        SScan = 2,

        ScanPlan = 3,

        Custom = 4,
    }
}
