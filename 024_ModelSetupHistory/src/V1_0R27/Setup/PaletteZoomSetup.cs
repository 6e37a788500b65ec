/*
 * Holds a palette type with zoom and pan values. It is copied field by field, compared exactly,
 * and hashed from the same three fields.
 */
using System;

namespace ModelSetupHistory.V1_0R27.Setup
{
    using ModelSetupHistory.V1_0R27.Setup.Layout.Scan.Descriptors;

    public class PaletteZoomSetup
    {
        public PaletteType PaletteType;
        public double Zoom;
        public double Pan;

        public PaletteZoomSetup Clone()
        {
            return new PaletteZoomSetup
            {
                PaletteType = this.PaletteType,
                Zoom = this.Zoom,
                Pan = this.Pan
            };
        }

        public override bool Equals(object obj)
        {
            // Null or any other type fails this test, so the private overload never receives null.
            if (!(obj is PaletteZoomSetup))
                return false;

            var other = obj as PaletteZoomSetup;

            return this.Equals(other);
        }
        private bool Equals(PaletteZoomSetup other)
        {
            // Doubles compare exactly through double.Equals, which also treats NaN as equal to
            // NaN. A zoom that differs only by rounding therefore makes two setups unequal.
            return this.PaletteType == other.PaletteType &&
                   this.Zoom.Equals(other.Zoom) &&
                   this.Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int hash = (int)this.PaletteType;
                // Each step multiplies by 397 and XORs in the next field's hash; unchecked lets
                // the product wrap.
                hash = (hash * 397) ^ this.Zoom.GetHashCode();
                hash = (hash * 397) ^ this.Pan.GetHashCode();
                return hash;
            }
        }
    }
}
