/*
 * Holds the zoom and pan of one palette type, compared exactly and hashed over all three fields.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout.Scan.Descriptors;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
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
            // Rejects null and any other type before the typed comparison, so the private Equals
            // never receives null.
            if(!(obj is PaletteZoomSetup))
            {
                return false;
            }

            var other = obj as PaletteZoomSetup;
            return Equals(other);
        }
        private bool Equals(PaletteZoomSetup other)
        {
            // Zoom and Pan use exact double equality with no tolerance, e.g. 1.0 and 1.0000000001
            // are different.
            return PaletteType == other.PaletteType &&
                Zoom.Equals(other.Zoom) &&
                Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the enum's integer value and folds in Zoom and then Pan, multiplying
                // by 397 at each step inside unchecked so overflow wraps.
                int hashCode = (int)PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }            
        }
    }
}
