/*
 * Holds a palette type with zoom and pan values, and compares, hashes and copies all three by
 * value.
 */
using ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R26.Setup
{
  public class PaletteZoomSetup
  {
    public PaletteType PaletteType;
    public double Zoom;
    public double Pan;

    public PaletteZoomSetup Clone()
    {
      return new PaletteZoomSetup
      {
        PaletteType = PaletteType,
        Zoom = Zoom,
        Pan = Pan
      };
    }

    public override bool Equals(object obj)
    {
      // The is check rejects null and unrelated types before the cast, so the private Equals never
      // receives null.
      if (!(obj is PaletteZoomSetup))
      {
        return false;
      }

      var other = obj as PaletteZoomSetup;
      return Equals(other);
    }

    private bool Equals(PaletteZoomSetup other)
    {
      // Zoom and Pan use double.Equals, so values must match exactly, and NaN counts as equal to
      // NaN.
      return PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hashCode = (int)PaletteType;
        hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
        hashCode = (hashCode * 397) ^ Pan.GetHashCode();
        return hashCode;
      }
    }
  }
}
