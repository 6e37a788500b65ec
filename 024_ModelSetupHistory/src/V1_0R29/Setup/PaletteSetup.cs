/*
 * Holds one palette as two ordered lists of color strings, compared item by item and copied list
 * by list.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        public bool Equals(PaletteSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both lists must match in length and order, using ordinal string comparison.
            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR: 3 main and 2 special colors give 3*397 = 1191, then
            // 1191 ^ 2 = 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // Copying the lists is enough for a full copy because strings are immutable.
            return new PaletteSetup()
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors),
            };
        }
    }
}
