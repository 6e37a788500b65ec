/*
 * Describes a weld by root and offset flags and an optional template type, compared field by field
 * and copied by value.
 */
using ModelSetupHistory.V1_0R26.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R26.Setup
{
  public class WeldSetup : IEquatable<WeldSetup>
  {
    public bool HasRoot;
    public bool HasOffset;
    public WeldTemplateType? WeldTemplateType;

    public bool Equals(WeldSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return HasRoot == other.HasRoot && HasOffset == other.HasOffset && WeldTemplateType == other.WeldTemplateType;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // The runtime types must match exactly, so through this overload a subclass instance never
      // equals a base-class instance.
      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((WeldSetup)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // WeldTemplateType is left out of the hash, so setups that differ only in template type
        // share a hash; Equals still tells them apart.
        var hashCode = HasRoot.GetHashCode();
        hashCode = (hashCode * 397) ^ HasOffset.GetHashCode();
        return hashCode;
      }
    }

    public WeldSetup Clone()
    {
      return new WeldSetup { HasOffset = HasOffset, HasRoot = HasRoot, WeldTemplateType = WeldTemplateType };
    }
  }
}
