/*
 * Describes an envelope scan view: a source-backed descriptor with Type fixed to
 * ScanType.Envelope, two indicator flags, and a graphic configuration holding rotation and axes.
 */
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutEnvelopeScanDescriptor : LayoutScanDescriptorWithSource
    {
        public bool ShowReferenceAmplitudeIndicators { get; set; }
        public bool ShowPositionIndicators { get; set; }
        public LayoutScanGraphicConfiguration GraphicConfiguration { get; } = new LayoutScanGraphicConfiguration();

        public LayoutEnvelopeScanDescriptor()
        {
            Type = ScanType.Envelope;
        }
    }
}
