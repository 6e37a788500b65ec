/*
 * Describes one layout entry by ID, debug name, split and scan settings, with equality and hashing
 * based on LayoutID alone.
 */
using ModelSetupHistory.V1_0R26.Setup.Layout.NodeDefinitions;
using System;

namespace ModelSetupHistory.V1_0R26.Setup.Layout
{
  public class LayoutDisposition : IEquatable<LayoutDisposition>
  {
    public int LayoutID;

    public string DebugName;

    public LayoutItemDispositionSplit Split;

    public LayoutItemDispositionScan Scan;

    public bool Equals(LayoutDisposition other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // DebugName, Split and Scan are ignored, so two dispositions with LayoutID 5 compare equal
      // whatever else differs, which keeps Equals in step with GetHashCode.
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
}
