/*
 * Palette type plus zoom and pan values, copied field by field and compared on all three.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class PaletteZoomSetup
    {
        public PaletteType PaletteType;
        public double Zoom;
        public double Pan;

        /// <summary>
        ///     Clone the <see cref="PaletteZoomSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public PaletteZoomSetup Clone()
        {
            return new PaletteZoomSetup
            {
                PaletteType = PaletteType, Zoom = Zoom, Pan = Pan
            };
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // The is test rejects null and other types, so the private overload below never
            // receives a null argument.
            if (!(obj is PaletteZoomSetup))
            {
                return false;
            }

            PaletteZoomSetup item = obj as PaletteZoomSetup;
            return Equals(item);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // double.Equals is exact, so Zoom or Pan values that differ in the last bit are
            // unequal, while two NaN values count as equal.
            return PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Seeds the hash with the enum's integer value, then folds in Zoom and Pan by
                // multiplying by 397 and XORing; unchecked lets the products wrap.
                int hashCode = (int)PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
    }
}
