/*
 * Defines the data shape of a screen layout. A disposition holds a tree of split nodes, and each
 * split can hold further splits and scan nodes. Each scan node has a width, a height and one
 * descriptor field per scan kind. Smaller classes describe cursors, dimensions, grids, axis grids,
 * zoom and per-axis settings. Only the two C-scan configuration classes and LayoutDisposition
 * define equality, and LayoutDisposition compares and hashes by LayoutID alone.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R19.Setup.Enums;
using ModelSetupHistory.V1_0R19.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R19.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R19.Setup.Layout
{
  public class GroupCScanConfiguration
  {
    public int GateId;

    public bool IsThickness;

    /// <summary>
    /// Compares the gate and the thickness flag; a null argument gives false.
    /// </summary>
    public bool Equals(GroupCScanConfiguration other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
    }

    public override bool Equals(object other)
    {
      return Equals(other as GroupCScanConfiguration);
    }

    public override int GetHashCode()
    {
      // Gate 2 with thickness true gives (2 * 397) ^ 1 = 794 ^ 1 = 795. unchecked lets large gate
      // IDs wrap instead of throwing.
      return unchecked((GateId * 397) ^ IsThickness.GetHashCode());
    }
  }

  public class GroupScansConfiguration
  {
    public int GroupId;

    public GroupCScanConfiguration GroupCScanConfiguration;

    public bool Equals(GroupScansConfiguration other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Static object.Equals deals with a null C-scan configuration on either side before it calls
      // that class's Equals.
      return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
    }

    public override bool Equals(object other)
    {
      return Equals(other as GroupScansConfiguration);
    }

    public override int GetHashCode()
    {
      // Only GroupId is hashed. Equality also requires GroupId, so equal objects still share a
      // hash, and objects that differ only in their C-scan configuration hash alike.
      return GroupId.GetHashCode();
    }
  }

  public class LayoutDisposition : IEquatable<LayoutDisposition>
  {
    public int LayoutID;

    public string DebugName;

    public LayoutItemDispositionSplit Split;

    public LayoutItemDispositionScan Scan;

    public bool Equals(LayoutDisposition other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Identity rests on LayoutID alone: DebugName, Split and Scan are ignored, so two layouts
      // with the same ID are equal whatever their trees hold.
      return LayoutID == other.LayoutID;
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as LayoutDisposition);
    }

    public override int GetHashCode()
    {
      return LayoutID.GetHashCode();
    }
  }

  /// <summary>
  /// One cursor of a given type, with its visibility and its value; LayoutAxisConfiguration keeps a
  /// list of these for each axis.
  /// </summary>
  public class LayoutItemCursor
  {
    public CursorType Type;

    public bool Show;

    public double Value;
  }

  /// <summary>
  /// Size of a node in one direction: a layout proportion plus minimum, maximum and actual pixel
  /// counts.
  /// </summary>
  public class LayoutItemDimension
  {
    public double LayoutProportion;

    public int MinimumPixels;

    public int MaximumPixels;

    public int RealSizePixels;

    public bool IsMultiLastNode;
  }

  public class LayoutItemGrid
  {
    public bool ShowGrid;

    public Color Color;
  }

  /// <summary>
  /// Grid along one axis, with a cell count over the Start to End range and separate line styles
  /// for inner and boundary lines.
  /// </summary>
  public class AxisGridDefinition
  {
    public uint CellQuantity;

    public double Start;

    public double End;

    public LineStyle LineStyle;

    public LineStyle BoundaryLineStyle;
  }

  public class LayoutItemZoom
  {
    public bool Show;

    public bool Enable;

    public double Start;

    public double Ratio;
  }
}


namespace ModelSetupHistory.V1_0R19.Setup.Layout.Scan.Configuration
{
  /// <summary>
  /// Display settings for one axis: type, orientation, inversion, ruler, gate indicators, grid,
  /// zoom and cursors. LayoutScanGraphicConfiguration keeps a list of these together with a
  /// rotation angle.
  /// </summary>
  public class LayoutAxisConfiguration
  {
    public AxisType Type;

    public OrientationType AxisOrientation;

    public bool Invert;

    public bool ShowRuler;

    public bool ShowGateIndicators;

    public AxisGridDefinition GridDefinition;

    public LayoutItemZoom Zoom;

    public List<LayoutItemCursor> Cursors;
  }

  public class LayoutFormationConfiguration
  {
  }

  public class LayoutProbeWedgeConfiguration
  {
  }

  public class LayoutScanGraphicConfiguration
  {
    public List<LayoutAxisConfiguration> AxesConfiguration;

    public double RotationAngle;
  }

  public class LayoutSpecimenConfiguration
  {
  }
}


namespace ModelSetupHistory.V1_0R19.Setup.Layout.NodeDefinitions
{
  /// <summary>
  /// Leaf of the layout tree. Width and Height size the node, and the descriptor fields hold the
  /// scan to show; nothing in this class limits how many of them are set.
  /// </summary>
  public class LayoutItemDispositionScan
  {
    public LayoutItemDimension Width;

    public LayoutItemDimension Height;

    public Scan.Descriptors.LayoutScanPlanDescriptor ScanPlanDescriptor;

    public Scan.Descriptors.LayoutCustomScanDescriptor CustomScanDescriptor;

    public Scan.Descriptors.LayoutAScanDescriptor AScanDescriptor;

    public Scan.Descriptors.LayoutSScanDescriptor SScanDescriptor;

    public Scan.Descriptors.LayoutEnvelopeScanDescriptor EnvelopeScanDescriptor;

    public Scan.Descriptors.LayoutCScanDescriptor CScanDescriptor;

    public Scan.Descriptors.LayoutEndScanDescriptor EndScanDescriptor;

    public Scan.Descriptors.LayoutTotalFocusingMethodEndScanDescriptor TotalFocusingMethodEndScanDescriptor;

    public Scan.Descriptors.LayoutTotalFocusingMethodScrollingScanDescriptor TotalFocusingMethodScrollingScanDescriptor;

    public Scan.Descriptors.LayoutBScanDescriptor BScanDescriptor;

    public Scan.Descriptors.LayoutTFMAscanDescriptor TFMAscanDescriptor;

    public bool Selected;

    public LayoutItemDispositionScan()
    {
      // A new scan node starts unselected.
      Selected = false;
    }
  }

  /// <summary>
  /// Inner node of the layout tree. It arranges its children along Orientation and can hold nested
  /// splits and scan leaves in two separate lists.
  /// </summary>
  public class LayoutItemDispositionSplit
  {
    public LayoutItemDimension Width;

    public LayoutItemDimension Height;

    public OrientationType Orientation;

    public List<LayoutItemDispositionSplit> SplitterChildNodes;

    public List<LayoutItemDispositionScan> ScanChildNodes;
  }
}
