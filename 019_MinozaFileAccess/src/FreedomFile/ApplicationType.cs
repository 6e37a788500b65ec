/*
 * Names the three applications an IFreedomFileAccess can report through its Application property.
 */
namespace Minoza.FileAccess.FreedomFile
{
    public enum ApplicationType
    {
        OmniPC,
        ScanPlanPC,
        MXU
    }
}
