/*
 * Lists the kinds of scan view, with Empty as zero and the default.
 */
namespace Minoza.Model.Setup.Enums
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
