/*
 * Records a palette type with its zoom and pan values, using exact value equality and a matching
 * hash.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class PaletteZoomSetup
    {
        public PaletteType PaletteType;

        public double Zoom;

        public double Pan;

        public PaletteZoomSetup Clone()
        {
            return new PaletteZoomSetup()
            {
                PaletteType = PaletteType,
                Zoom = Zoom,
                Pan = Pan
            };
        }

        public override bool Equals(object obj)
        {
            // The pattern match rejects null and other types before the typed comparison runs.
            if (!(obj is PaletteZoomSetup setup))
            {
                return false;
            }

            // Because setup is typed PaletteZoomSetup, this call picks the private overload below
            // rather than recursing into Equals(object).
            return Equals(setup);
        }

        bool Equals(PaletteZoomSetup other)
        {
            return PaletteType == other.PaletteType &&
                Zoom.Equals(other.Zoom) &&
                Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seeds the hash with the enum's integer value; for example, value 2 becomes 794
                // after the multiply by 397, and each double's hash is then XORed in.
                var hashCode = (int) PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
    }
}
