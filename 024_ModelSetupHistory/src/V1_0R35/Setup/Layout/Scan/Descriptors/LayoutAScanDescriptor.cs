/*
 * Holds the display settings of an A-scan view: graphic and data descriptors, id and name, overlay
 * and indicator flags, signal appearance and colour, grid, and amplitude axis range.
 */
using BaseUtil.Net.Value.Presentation;

using ModelSetupHistory.V1_0R35.Setup.Enums;
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors
{
    public class LayoutAScanDescriptor
    {
        #region Variables

        public LayoutScanGraphicConfiguration GraphicConfig;

        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;

        public string Name;

        /// <summary>
        /// Defaults to 100.0, so a descriptor that never sets the range still gets a nonzero
        /// amplitude axis.
        /// </summary>
        public double AmplitudeAxisRange = 100.0;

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

        public bool ShowGainReferenceOverlay;

        public bool Projected;

        #endregion
    }
}
