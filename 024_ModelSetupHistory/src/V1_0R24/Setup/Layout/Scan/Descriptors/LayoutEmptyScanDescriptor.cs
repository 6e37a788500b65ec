/*
 * Describes an empty scan slot by id and name only.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    public class LayoutEmptyScanDescriptor
    {
        public int ScanID;
        public string Name;
    }
}
