/*
 * Holds zoom and pan values for one palette type, with exact value equality, a matching hash and a
 * copy. GroupSetup sorts lists of these by PaletteType before comparing them.
 */
using System;
using ModelSetupHistory.V1_0R33.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R33.Setup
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
            // The is check also rejects null, so the cast below cannot fail.
            if (!(obj is PaletteZoomSetup))
            {
                return false;
            }

            var other = (PaletteZoomSetup)obj;
            return Equals(other);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // Zoom and Pan use double.Equals, which is exact and treats NaN as equal to NaN,
            // matching their GetHashCode below.
            return PaletteType == other.PaletteType
                   && Zoom.Equals(other.Zoom)
                   && Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)PaletteType;
                hashCode = (hashCode*397) ^ Zoom.GetHashCode();
                hashCode = (hashCode*397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
    }
}
