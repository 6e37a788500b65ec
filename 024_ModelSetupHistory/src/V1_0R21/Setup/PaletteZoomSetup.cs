/*
 * Keeps the palette type, zoom and pan of one view.
 */
using ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R21.Setup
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
            // Only a PaletteZoomSetup passes the pattern test, which also rejects null before the
            // private typed overload runs.
            if (!(obj is PaletteZoomSetup other)) return false;
            return Equals(other);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // double.Equals is exact, with no tolerance, but unlike == it treats two NaN values as
            // equal.
            return PaletteType == other.PaletteType
                   && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The palette type's integer value seeds the hash, and zoom and pan are mixed in
                // with 397 and XOR.
                var hashCode = (int)PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }

    }
}
