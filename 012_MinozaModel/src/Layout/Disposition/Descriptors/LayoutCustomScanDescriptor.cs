/*
 * Describes a custom scan; it only sets Type to ScanType.Custom and carries no data descriptor.
 */
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutCustomScanDescriptor : LayoutScanDescriptor
    {
        #region Constructors

        public LayoutCustomScanDescriptor()
        {
            Type = ScanType.Custom;
        }

        #endregion
    }
}
