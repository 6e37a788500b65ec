/*
 * Holds a palette as two ordered lists of color strings, the main colors and the special colors.
 * Equality compares both lists element by element, and Clone copies both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R18.Setup
{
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

            // Strings compare ordinally and in order, so the same colors in another order or
            // another letter case make the palettes unequal.
            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // The hash uses only the two list counts. For example, 3 main and 2 special colors
            // give 3 * 397 ^ 2 = 1191 ^ 2 = 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        /// <summary>
        /// New lists are built, but the string items are shared, which is harmless because strings
        /// are immutable.
        /// </summary>
        public PaletteSetup Clone()
        {
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }
    }
}
