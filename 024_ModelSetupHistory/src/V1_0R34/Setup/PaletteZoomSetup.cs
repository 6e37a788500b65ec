/*
 * Stores a palette type with zoom and pan values, and gives them value-based equality, hashing and
 * copying.
 */
using ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Descriptors;


namespace ModelSetupHistory.V1_0R34.Setup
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
            // The is check accepts subclasses and rejects null, so the private overload below
            // never receives a null argument.
            if (!(obj is PaletteZoomSetup))
            {
                return false;
            }

            PaletteZoomSetup other = obj as PaletteZoomSetup;
            return Equals(other);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // Double.Equals is exact, so 1.0 and 1.0000001 differ, while two NaN values count as
            // equal.
            return PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the enum's integer value, then folds in zoom and then pan,
                // multiplying by 397 at each step.
                int hashCode = (int)PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
    }
}
