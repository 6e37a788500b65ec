/*
 * Holds a single IsEnable switch, off by default, with equality, hashing and cloning all based on
 * that one flag.
 */
using System;

namespace Minoza.BusinessCore.DeveloperSettings
{
  public sealed class EquipmentConnectionEmulation : ICloneable, IEquatable<EquipmentConnectionEmulation>
  {
    public bool IsEnable { get; set; }

    public EquipmentConnectionEmulation()
    {
      IsEnable = false;
    }

    public override int GetHashCode()
    {
      return IsEnable.GetHashCode();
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

      // The type is checked above, so the cast cannot fail, and the comparison moves to the typed
      // Equals.
      return Equals((EquipmentConnectionEmulation)obj);
    }

    public bool Equals(EquipmentConnectionEmulation other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return IsEnable == other.IsEnable;
    }

    public object Clone()
    {
      // A shallow copy is complete here, because the only state is a bool.
      return MemberwiseClone();
    }
  }
}
