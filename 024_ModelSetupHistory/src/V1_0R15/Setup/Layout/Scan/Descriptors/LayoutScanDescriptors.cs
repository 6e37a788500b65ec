/*
 * Declares one data class per scan view kind. Most of them pair a LayoutScanGraphicConfiguration
 * with a LayoutScanDataDescriptor, an int scan ID and a name, then add view-specific flags such as
 * palette display and palette type. LayoutScanDataDescriptor names the patch, group, context, gate
 * and data type that feed a view, with int.MaxValue sentinels meaning all contexts and no gate.
 * None of the classes has behavior, and the full-view descriptor has no fields.
 */
using System;
using ModelSetupHistory.V1_0R15.Setup.Enums;
using ModelSetupHistory.V1_0R15.Setup.Layout.Scan.Configuration;
using Color = BaseUtil.Net.Value.Presentation.Color;

namespace ModelSetupHistory.V1_0R15.Setup.Layout.Scan.Descriptors
{
    public class LayoutAScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public Int32 ScanID;
        public String Name;
        public Boolean AllowEnvelope;
        public Boolean ShowReferenceAmplitudeIndicators;
        public Boolean ShowPositionIndicators;
        public Boolean ShowScanReadings;
        public Boolean ShowTimeCorrectedGainCurve;
        public Boolean ShowLegs;
        public AscanAppearanceType SignalAppearance;
        /// <summary>
        /// Color resolves, through the alias at the top, to the BaseUtil presentation Color.
        /// </summary>
        public Color SignalColor;
        public LayoutItemGrid Grid;
        public Boolean ShowEnabledGates;
        public Boolean ShowCurrentContext;
        public Boolean ShowPalette;
        public bool Projected;
    }

    public class LayoutBScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public Int32 ScanID;
        public String Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }

    public class LayoutCScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public Int32 ScanID;
        public String Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
        public Int32 DataSourceId;
        public Boolean IsVertical;
    }

    public class LayoutCustomScanDescriptor
    {
        public Boolean ShowReadings;
        public Int32 ScanID;
        public String Name;
    }

    public class LayoutEmptyScanDescriptor
    {
        public Int32 ScanID;
        public String Name;
    }

    /// <summary>
    /// This class spells its fields GraphicConfiguration and ScanId, where most descriptors here
    /// use GraphicConfig and ScanID.
    /// </summary>
    public class LayoutEndScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfiguration;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanId;
        public String Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }

    public class LayoutEnvelopeScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        /// <summary>
        /// The field is spelled ScanId here as well, not ScanID.
        /// </summary>
        public Int32 ScanId;
        public String Name;
        public Boolean ShowReferenceAmplitudeIndicators;
        public Boolean ShowPositionIndicators;
    }

    public class LayoutFullViewDescriptor
    {
    }

    public class LayoutScanDataDescriptor
    {
        /// <summary>
        /// Both sentinels equal int.MaxValue, so only the field they sit in tells them apart:
        /// ContextId for all contexts, GateId for no gate.
        /// </summary>
        public const int ShowAllcontext = Int32.MaxValue;

        public const int NoGate = Int32.MaxValue;

        public int PatchId;
        public int GroupId;
        /// <summary>
        /// Defaults to 0, not ShowAllcontext; only GateId starts at its sentinel.
        /// </summary>
        public int ContextId;
        /// <summary>
        /// Starts at NoGate, so a descriptor built without setting a gate refers to no gate.
        /// </summary>
        public int GateId = NoGate;
        public DataType DataType;
        public bool UseCurrentGroup;

        public bool IsMultiGroup;
    }

    public class LayoutScanPlanDescriptor
    {
        /// <summary>
        /// Has a graphic configuration but no data descriptor, unlike most descriptors here.
        /// </summary>
        public LayoutScanGraphicConfiguration GraphicConfiguration;
        public bool DisplayProbesAndWedges;
        public bool DisplayTimeOfFlightDiffractionVisualization;
        public bool DisplayFormationsVisualizations;
        public Int32 ScanID;
        public String Name;
    }

    public class LayoutSScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public Int32 ScanID;
        public String Name;
        public Boolean ShowLegs;
        public Boolean ShowEnabledGates;
        public bool ShowPalette;
        public PaletteType PaletteType;

    }

    public class LayoutTFMAscanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public Int32 ScanID;
        public String Name;
    }

    public class LayoutTotalFocusingMethodEndScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public Int32 ScanID;
        public String Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }

    public class LayoutTotalFocusingMethodScrollingScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public Int32 ScanID;
        public String Name;
        public TotalFocusingMethodProjectionType ProjectionType;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}
