/*
 * Stores a palette type with zoom and pan values, and gives it value equality, hashing and
 * copying.
 */
using ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R17.Setup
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
                Pan = Pan,
            };
        }

        public override bool Equals(object obj)
        {
            // is rejects null and unrelated types but accepts derived types.
            if (!(obj is PaletteZoomSetup))
            {
                return false;
            }

            var other = obj as PaletteZoomSetup;
            return Equals(other);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // double.Equals treats two NaN values as equal, unlike ==.
            return PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds in type, zoom and pan in that order, the same three fields Equals
                // compares.
                var hashCode = (int)PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
    }
}
