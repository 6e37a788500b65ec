using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R10.Setup.Enums;
using ModelSetupHistory.V1_0R10.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R10.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// Describes an AScan Data displayable on screen.
    /// Data displayed by the AScan can be the A-Data of an ASlot or a BSlot.
    /// </summary>
    public class LayoutAScanDescriptor
    {
        /// <summary>
        /// GraphicConfig starts null. A new descriptor carries no axes or rotation angle until one
        /// is assigned.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfig = null;

        /// <summary>
        /// DataDescriptor has no initializer, so it is also null on a new instance. Patch, group,
        /// context and gate are unknown until it is set.
        /// </summary>
        public LayoutScanDataDescriptor DataDescriptor;

        /// <summary>
        /// ScanID and Name identify this scan view. This class checks neither for uniqueness nor
        /// for null, and ScanID defaults to 0.
        /// </summary>
        public int ScanID;
        public string Name;

        /// <summary>
        /// If true, it allows to Draw Opposite ASlotMax in the envelope
        /// </summary>
        public bool AllowEnvelope;

        /// <summary>
        /// If true, the reference amplitude indicators are displayed.
        /// </summary>
        public bool ShowReferenceAmplitudeIndicators;

        /// <summary>
        /// If true, the position indicators are displayed.
        /// </summary>
        public bool ShowPositionIndicators;

        /// <summary>
        /// If true, the readings are displayed.
        /// </summary>
        public bool ShowScanReadings;

        /// <summary>
        /// If true, the TCG gain curve is displayed.
        /// </summary>
        public bool ShowTimeCorrectedGainCurve;

        /// <summary>
        /// If true, the formation legs (therotical legs also named ray path) are displayed.
        /// </summary>
        public bool ShowLegs;

        /// <summary>
        /// The signal appearance type.
        /// Lets the user choose between only filled, only signal and filled and signal.
        /// </summary>
        public AscanAppearanceType SignalAppearance;

        /// <summary>
        /// The signal color.
        /// </summary>
        public Color SignalColor;

        /// <summary>
        /// The grid configuration.
        /// </summary>
        public LayoutItemGrid Grid;

        /// <summary>
        /// If true, the enabled the gates are displayed.
        /// </summary>
        public bool ShowEnabledGates;

        /// <summary>
        /// If true, the current context is displayed.
        /// </summary>
        public bool ShowCurrentContext;

        /// <summary>
        /// If true, the palette is displayed.
        /// </summary>
        public bool ShowPalette;

        /// <summary>
        /// If false, the AScan is displayed before gain.
        /// else displayed after the gain.
        /// </summary>
        public bool Projected;
    }
}
