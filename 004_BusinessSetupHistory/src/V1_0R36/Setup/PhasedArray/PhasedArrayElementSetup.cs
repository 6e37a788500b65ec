/*
 * Identifies one array element by its number and two indices, and records whether it is enabled.
 * All four fields are compared exactly, so the class also has a matching hash code and == and !=
 * operators that compare by value rather than by reference.
 */
using System;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
{
  public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
  {
    public bool Enabled;
    public int Number;
    public int PrimaryIndex;
    public int SecondaryIndex;

    public bool Equals(PhasedArrayElementSetup other)
    {
      // This == goes through the overloaded operator below. That operator handles null with
      // reference checks before calling any Equals, so it does not recurse.
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) && PrimaryIndex.Equals(other.PrimaryIndex) &&
             SecondaryIndex.Equals(other.SecondaryIndex);
    }

    public override bool Equals(object obj)
    {
      var o = obj as PhasedArrayElementSetup;
      return o != null && Equals(o);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int hash = Enabled.GetHashCode();
        // Example: Enabled true hashes to 1, Number is 2, and both indices are 0. That gives 397 ^
        // 2 = 399, then 399*397 = 158403, then 158403*397 = 62885991.
        hash = (hash * 397) ^ Number.GetHashCode();
        hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
        hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
        return hash;
      }
    }

    public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
    {
      if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
      {
        return Equals(element1, element2);
      }

      return element1.Equals(element2);
    }

    public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
    {
      if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
      {
        return !Equals(element1, element2);
      }

      return !element1.Equals(element2);
    }
  }
}
