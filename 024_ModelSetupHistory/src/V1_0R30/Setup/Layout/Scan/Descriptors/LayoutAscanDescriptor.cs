/*
 * Settings of an A-scan view in a layout. It holds graphic and data descriptors, a scan ID and
 * name, and display flags, along with the signal's appearance and colour and a grid.
 */
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R30.Setup.Enums;
using ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
{
    public class LayoutAScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;
        public bool AllowEnvelope;
        public bool ShowReferenceAmplitudeIndicators;
        public bool ShowPositionIndicators;
        public bool ShowScanReadings;
        /// <summary>
        /// This is the only field here with a non-default starting value. A new descriptor gets an
        /// amplitude range of 100, not 0.
        /// </summary>
        public double AmplitudeAxisRange = 100;
        public bool ShowTimeCorrectedGainCurve;
        public bool ShowLegs;
        public AscanAppearanceType SignalAppearance;
        public Color SignalColor;
        public LayoutItemGrid Grid;
        public bool ShowEnabledGates;
        public bool ShowCurrentContext;
        public bool ShowPalette;
        public bool ShowGainReferenceOverlay;
        public bool Projected;
    }
}
