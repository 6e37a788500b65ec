/*
 * Holds two ordered lists of color strings, compared item by item and copied into fresh lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R14.Setup
{
    public class PaletteSetup : System.IEquatable<PaletteSetup>
    {
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        public bool Equals(PaletteSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Default string equality is ordinal and case-sensitive, so the same colors in another
            // order or letter case compare unequal.
            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Counts only; * binds before ^, so 3 main and 2 special colors give 1191 ^ 2 = 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            return new PaletteSetup()
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }
    }
}
