/*
 * Holds a palette choice with zoom and pan values. It offers a field-by-field copy and value
 * equality over all three fields, and its hash mixes the same fields so equal setups hash alike.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors;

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
            // The type test rejects null and other types, so the private Equals below never
            // receives null.
            if (!(obj is PaletteZoomSetup))
                return false;

            PaletteZoomSetup that = obj as PaletteZoomSetup;

            return Equals(that);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // double.Equals counts two NaN values as equal, unlike ==.
            return this.PaletteType == other.PaletteType &&
                   this.Zoom.Equals(other.Zoom) &&
                   this.Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            int result = (int) this.PaletteType;
            result = (result*397) ^ this.Zoom.GetHashCode();
            result = (result*397) ^ this.Pan.GetHashCode();
            return result;
        }
    }
}
