/*
 * Settings for an A-scan view: its graphic configuration and data descriptor, an identifier and
 * name, toggles for indicators, readings, gates, palette and legs, plus signal appearance, signal
 * color and a grid. No field has an initializer, so references start null and flags start false.
 */
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R18.Setup.Enums;
using ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Descriptors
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
        public LayoutItemGrid Grid;
        public bool ShowEnabledGates;
        public bool ShowCurrentContext;
        public bool ShowPalette;
        public bool Projected;
    }
}
