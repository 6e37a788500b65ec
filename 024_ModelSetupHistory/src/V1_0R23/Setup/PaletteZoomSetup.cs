/*
 * Stores a palette type with zoom and pan values. It compares and hashes all three exactly.
 */
using ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R23.Setup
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
            // The is test rejects null and unrelated types first, so the private typed Equals
            // below never receives null.
            if (!(obj is PaletteZoomSetup)) return false;
            var setup = obj as PaletteZoomSetup;

            return Equals(setup);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // double.Equals compares exactly, so a zoom that differs in the last bit makes the
            // setups unequal. Unlike ==, it treats NaN as equal to NaN.
            return PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the palette type's underlying value and folds in Zoom and then Pan
                // with a multiply by 397 and an XOR. These are the same fields that Equals uses.
                int hashCode = (int) PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
    }
}
