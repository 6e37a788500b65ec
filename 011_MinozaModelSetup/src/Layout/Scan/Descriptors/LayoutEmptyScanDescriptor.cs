/*
 * Describes an empty view by its id and name only.
 */
namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutEmptyScanDescriptor
    {
        public int ScanID;

        public string Name;
    }
}
