/*
 * Describes a total focusing method A-scan view, fixing Type to ScanType.TotalFocusingMethodA and
 * adding a reference amplitude indicator flag to the inherited data descriptor.
 */
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutTotalFocusingMethodAScanDescriptor : LayoutScanDescriptorWithSource
    {
        public bool ShowReferenceAmplitudeIndicators { get; set; }
        public LayoutScanGraphicConfiguration GraphicConfiguration { get; } = new LayoutScanGraphicConfiguration();

        public LayoutTotalFocusingMethodAScanDescriptor()
        {
            Type = ScanType.TotalFocusingMethodA;
        }
    }
}
