/*
 * Stores one palette type's zoom and pan as a small value object. Clone copies it, and equality
 * and the hash are both built from the same three fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R20.Setup
{
    /// <summary>
    /// Contains the zoom and pan values for each palette type
    /// </summary>
    public class PaletteZoomSetup
    {
        #region Public methods

        public Layout.Scan.Descriptors.PaletteType PaletteType;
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
        #endregion
        #region Equals
        public override bool Equals(object obj)
        {
            // Anything that isn't a PaletteZoomSetup, null included, is unequal; otherwise the
            // private typed overload does the field comparison.
            if (!(obj is PaletteZoomSetup)) return false;
            return this.Equals((PaletteZoomSetup) obj);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // double.Equals is used rather than ==, so two NaN zoom or pan values count as equal.
            return PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications by 397 wrap on overflow instead of throwing under
            // a checked build.
            unchecked
            {
                int hashCode = (int) PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
        #endregion
    }
}
