/*
 * Combines a plate part, a pipe part and an optional custom overlay, and compares, hashes and
 * deep-copies the three together.
 */
using System;

namespace ModelSetupHistory.V1_0R26.Setup
{
  public class SpecimenSetup : IEquatable<SpecimenSetup>
  {
    public WeldedPartSetup Plate = new WeldedPartSetup();
    public WeldedPartSetup Pipe = new WeldedPartSetup();
    public CustomWeldOverlaySetup CustomOverlay;

    public bool Equals(SpecimenSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // The static object.Equals lets two null parts match and otherwise defers to each part's own
      // Equals.
      return Equals(this.Plate, other.Plate) && Equals(this.Pipe, other.Pipe) &&
        Equals(this.CustomOverlay, other.CustomOverlay);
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

      return Equals((SpecimenSetup)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hashCode = Plate != null ? Plate.GetHashCode() : 0;
        hashCode = (hashCode * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
        hashCode = hashCode ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
        return hashCode;
      }
    }

    public SpecimenSetup Clone()
    {
      // Plate and Pipe must be non-null or Clone throws. CustomOverlay may be null and stays null
      // in the copy.
      return new SpecimenSetup { Plate = Plate.Clone(), Pipe = Pipe.Clone(), CustomOverlay = CustomOverlay?.Clone() };
    }
  }
}
