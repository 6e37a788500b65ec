/*
 * Holds a palette type with its zoom and pan values, plus copying and value equality. Equals and
 * GetHashCode both use exact comparison of the same three fields, so equal instances hash alike.
 */
using Minoza.Model.Setup.Layout.Scan.Descriptors;

namespace Minoza.Model.Setup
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
                           Pan = Pan,
                       };
        }

        public override bool Equals(object obj)
        {
            // The is check rejects null and other types before calling the private overload, which
            // does not handle null itself.
            if (!(obj is PaletteZoomSetup))
            {
                return false;
            }

            return Equals(obj as PaletteZoomSetup);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // double.Equals is exact, and unlike == it treats NaN as equal to NaN.
            return PaletteType == other.PaletteType &&
                Zoom.Equals(other.Zoom) &&
                Pan.Equals(other.Pan);
        }

        /// <summary>
        /// HashBuilder
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int returnValue = (int)PaletteType;
                returnValue = (returnValue*397) ^ Zoom.GetHashCode();
                returnValue = (returnValue*397) ^ Pan.GetHashCode();
                return returnValue;
            }
        }

    }
}
