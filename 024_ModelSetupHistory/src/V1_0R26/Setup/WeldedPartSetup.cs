/*
 * Wraps a single weld setup and compares, hashes and copies the part through it.
 */
using System;

namespace ModelSetupHistory.V1_0R26.Setup
{
  public class WeldedPartSetup : IEquatable<WeldedPartSetup>
  {
    public WeldSetup Weld = new WeldSetup();

    public bool Equals(WeldedPartSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // The static object.Equals matches two null welds and otherwise calls WeldSetup.Equals.
      return Equals(Weld, other.Weld);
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

      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((WeldedPartSetup)obj);
    }

    public override int GetHashCode()
    {
      return Weld == null ? 0 : Weld.GetHashCode();
    }

    public WeldedPartSetup Clone()
    {
      // Weld must be non-null here, because Clone is called on it directly; GetHashCode returns 0
      // for a null Weld.
      return new WeldedPartSetup { Weld = Weld.Clone() };
    }
  }
}
