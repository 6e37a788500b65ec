/*
 * Describes a weld by its root and offset flags and an optional template type, with value equality
 * over all three and a field-by-field Clone.
 */
using ModelSetupHistory.V1_0R20.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R20.Setup
{
  public class WeldSetup : IEquatable<WeldSetup>
  {
    #region Constructors
    #endregion

    #region Members
    public bool HasRoot;

    public bool HasOffset;

    public WeldTemplateType? WeldTemplateType;
    #endregion

    #region IEquatable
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

      // The lifted == on the nullable template type counts two nulls as equal and a null against a
      // value as unequal.
      return HasRoot == other.HasRoot &&
             HasOffset == other.HasOffset &&
             WeldTemplateType == other.WeldTemplateType;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((WeldSetup)obj);
    }

    public override int GetHashCode()
    {
      // Only the two flags feed the hash. With true as 1 and false as 0, HasRoot true and
      // HasOffset false give 397 ^ 0 = 397.
      return HasRoot.GetHashCode() * 397 ^
             HasOffset.GetHashCode();
    }
    #endregion

    #region Clone
    public WeldSetup Clone()
    {
      return new WeldSetup
      {
        HasOffset = HasOffset,
        HasRoot = HasRoot,
        WeldTemplateType = WeldTemplateType
      };
    }
    #endregion
  }
}
