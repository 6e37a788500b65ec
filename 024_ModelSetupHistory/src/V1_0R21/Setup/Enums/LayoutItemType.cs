/*
 * Layout item kind, where ScanArea at zero is the default and Splitter is 1.
 */
namespace ModelSetupHistory.V1_0R21.Setup.Enums
{
    public enum LayoutItemType

    {

        ScanArea = 0,

        Splitter = 1,
    }
}
