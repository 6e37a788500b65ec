/*
 * Describes an envelope view: graphic and data settings, id, name and two indicator flags. Its id
 * field is spelled ScanId, not ScanID.
 */
using System;
using Minoza.Model.Setup.Layout.Scan.Configuration;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutEnvelopeScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanId;
        public string Name;
        public Boolean ShowReferenceAmplitudeIndicators;
        public Boolean ShowPositionIndicators;
    }
}
