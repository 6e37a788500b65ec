/*
 * A-scan display descriptor: graphic and data settings, scan identity, signal appearance and
 * color, a grid and a set of flags that switch overlays on or off.
 */
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R31.Setup.Enums;
using ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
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
        public bool ShowTimeCorrectedGainCurve;
        public bool ShowLegs;
        public AscanAppearanceType SignalAppearance;
        public Color SignalColor;
        /// <summary>
        /// This is the only field given a non-default starting value, 100. Every flag starts false
        /// and every reference field starts null.
        /// </summary>
        public double AmplitudeAxisRange = 100;
        public LayoutItemGrid Grid;
        public bool ShowEnabledGates;
        public bool ShowCurrentContext;
        public bool ShowPalette;
        public bool ShowGainReferenceOverlay;
        public bool Projected;
    }
}
