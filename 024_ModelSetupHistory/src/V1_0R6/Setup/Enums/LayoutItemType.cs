/*
 * Two item kinds: ScanArea is 0 and the default, Splitter is 1.
 */
namespace ModelSetupHistory.V1_0R6.Setup.Enums
{
    public enum LayoutItemType
    {
        ScanArea = 0,
        Splitter = 1,
    }
}
