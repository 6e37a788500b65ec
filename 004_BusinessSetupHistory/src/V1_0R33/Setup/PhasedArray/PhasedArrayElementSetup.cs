/*
 * Identifies one array element by its enabled flag, number and two indexes. Equality, hashing and
 * the == and != operators all use these four fields.
 */
using System;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup> {
    public bool Enabled;
    public int Number;
    public int PrimaryIndex;
    public int SecondaryIndex;

    public bool Equals(PhasedArrayElementSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) && PrimaryIndex.Equals(other.PrimaryIndex) &&
             SecondaryIndex.Equals(other.SecondaryIndex);
    }

    public override bool Equals(object obj) {
      var otherElement = obj as PhasedArrayElementSetup;
      return otherElement != null && Equals(otherElement);
    }

    /// <summary>
    /// The hash is built from all four compared fields. Equal elements therefore hash alike, and
    /// the unchecked block lets the multiplication wrap. For example, Enabled true (1) and Number 2
    /// give (1 * 397) ^ 2 = 399 before the two indexes are folded in.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = Enabled.GetHashCode();
        hash = (hash * 397) ^ Number.GetHashCode();
        hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
        hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
        return hash;
      }
    }

    /// <summary>
    /// If either side is null, object.Equals returns true only when both are null. Otherwise value
    /// equality is used, not reference identity.
    /// </summary>
    public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2) {
      if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null)) {
        return object.Equals(element1, element2);
      }

      return element1.Equals(element2);
    }

    public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2) {
      if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null)) {
        return !object.Equals(element1, element2);
      }

      return !element1.Equals(element2);
    }
  }
}
