/*
 * Describes an A-scan view: the graphic and data descriptors it draws from, its id and name, which
 * overlays and indicators it shows, and how its signal and grid look.
 */
using System;
using Minoza.Model.Setup.Enums;
using Minoza.Model.Setup.Layout.Scan.Configuration;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutAScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;

        public int ScanID;
        public string Name;
        public Boolean AllowEnvelope;
        public Boolean ShowReferenceAmplitudeIndicators;
        public Boolean ShowPositionIndicators;
        public Boolean ShowScanReadings;
        public Boolean ShowTimeCorrectedGainCurve;
        public Boolean ShowLegs;
        public AscanAppearanceType SignalAppearance;
        public Color SignalColor;
        /// <summary>
        /// The amplitude axis spans 100 unless set otherwise; every other flag here starts false
        /// and every reference starts null.
        /// </summary>
        public double AmplitudeAxisRange = 100;
        public LayoutItemGrid Grid;
        public Boolean ShowEnabledGates;
        public bool ShowCurrentContext;

        public Boolean ShowPalette;

        public Boolean ShowGainReferenceOverlay;

        public Boolean Projected;
    }
}
