/*
 * Stores a palette type with zoom and pan values, with exact value equality and a hash built from
 * the same three fields.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using Layout.Scan.Descriptors;

    public class PaletteZoomSetup
    {
        public PaletteType PaletteType;
        public double Zoom;
        public double Pan;

        public PaletteZoomSetup Clone()
        {
            return new PaletteZoomSetup()
            {
                PaletteType = PaletteType, Zoom = Zoom, Pan = Pan
            };
        }

        public override bool Equals(object obj)
        {
            // Rejects null and other types before the typed comparison, so the private overload
            // below never receives null.
            if (!(obj is PaletteZoomSetup))
            {
                return false;
            }

            PaletteZoomSetup other = obj as PaletteZoomSetup;

            return Equals(other);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // Zoom and Pan use double.Equals, an exact comparison with no tolerance.
            return PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 steps wrap around silently instead of
            // overflowing.
            unchecked
            {
                int hashCode = (int)PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
    }
}
