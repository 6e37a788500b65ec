/*
 * Describes the scan views a layout scan node can show. Most descriptors share one core: a
 * LayoutScanGraphicConfiguration for axes and rotation, a LayoutScanDataDescriptor that selects
 * patch, group, context, data type and gate, and a ScanID with a Name, followed by view-specific
 * flags and palette choices. The custom and empty descriptors carry only an id, a name and, for
 * custom, a readings flag. The plan descriptor has no data descriptor and names its graphic field
 * GraphicConfiguration. LayoutItemDispositionScan has a field for each of these types except the
 * empty and full-view descriptors.
 */
using System;
using ModelSetupHistory.V1_0R33.Setup.Enums;
using ModelSetupHistory.V1_0R33.Setup.Layout.Scan.Configuration;
using BaseUtil.Net.Value.Presentation;
using SetupHistoryConverter;
using Color = BaseUtil.Net.Value.Presentation.Color;

namespace ModelSetupHistory.V1_0R33.Setup.Layout.Scan.Descriptors
{
    public class LayoutAScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        /// <summary>
        /// AmplitudeAxisRange starts at 100 rather than 0 when it is not set.
        /// </summary>
        public double AmplitudeAxisRange = 100;
        public bool AllowEnvelope;
        public bool ShowReferenceAmplitudeIndicators;
        public bool ShowPositionIndicators;
        public bool ShowScanReadings;
        public bool ShowTimeCorrectedGainCurve;
        public bool ShowLegs;
        public AscanAppearanceType SignalAppearance;
        /// <summary>
        /// Color is the BaseUtil presentation type because of the alias at the top.
        /// </summary>
        public Color SignalColor;
        public LayoutItemGrid Grid;
        public bool ShowEnabledGates;
        public bool ShowCurrentContext;
        public bool ShowPalette;
        public bool ShowGainReferenceOverlay;
        public bool Projected;
    }

    public class LayoutBScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }

    public class LayoutCScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
        /// <summary>
        /// DataSourceId and IsVertical appear only on the C-scan descriptor.
        /// </summary>
        public int DataSourceId;
        public bool IsVertical;
    }

    public class LayoutCustomScanDescriptor
    {
        public bool ShowReadings;
        public int ScanID;
        public string Name;
    }

    public class LayoutEmptyScanDescriptor
    {
        public int ScanID;
        public string Name;
    }

    public class LayoutEnvelopeScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        /// <summary>
        /// Spelled ScanId here, unlike ScanID on the other descriptors, so anything that matches
        /// members by name must use this casing.
        /// </summary>
        public int ScanId;
        public string Name;
        public bool ShowReferenceAmplitudeIndicators;
        public bool ShowPositionIndicators;
    }

    public class LayoutFullViewDescriptor
    {
    }

    /// <summary>
    /// Selects the data a view draws from: PatchId, GroupId, ContextId, DataType and GateId, plus
    /// the UseCurrentGroup and IsMultiGroup flags.
    /// </summary>
    public class LayoutScanDataDescriptor
    {
        /// <summary>
        /// Both sentinels equal Int32.MaxValue, so the field they sit in, not the value, tells
        /// which one applies.
        /// </summary>
        public const int ShowAllcontext = Int32.MaxValue;
        public const int NoGate = Int32.MaxValue;

        public int PatchId;
        public int GroupId;
        public int ContextId;

        public DataType DataType;
        public bool UseCurrentGroup;
        public bool IsMultiGroup;
        /// <summary>
        /// GateId starts at NoGate, so a descriptor built without a gate holds Int32.MaxValue
        /// rather than 0; test against NoGate, not zero.
        /// </summary>
        public int GateId = NoGate;
    }
    
    public class LayoutScanPlanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfiguration;
        public bool DisplayProbesAndWedges;
        public bool DisplayTimeOfFlightDiffractionVisualization;
        public bool DisplayFormationsVisualizations;
        public int ScanID;
        public string Name;
    }

    public class LayoutSScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public bool ShowLegs;
        public bool ShowEnabledGates;
        public bool ShowPalette;
        public PaletteType PaletteType;
        public bool ShowVpaAxis;
    }

    /// <summary>
    /// Shares its core fields with the A-scan descriptor but keeps only the reference-amplitude
    /// flag.
    /// </summary>
    public class LayoutTFMAscanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public bool ShowReferenceAmplitudeIndicators;
    }

    public class LayoutTotalFocusingMethodEndScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }

    public class LayoutTotalFocusingMethodScrollingScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        /// <summary>
        /// Only this descriptor carries a projection type.
        /// </summary>
        public TotalFocusingMethodProjectionType ProjectionType;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}
