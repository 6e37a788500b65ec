/*
 * Stores a palette as two ordered lists of color strings and compares or copies them list by list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        public List<string> MainColors = new List<string>();

        public List<string> SpecialColors = new List<string>();

        #region IEquatable
        public bool Equals(PaletteSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Strings compare by exact value and position, so reordering the colors makes two
            // palettes unequal.
            return MainColors.SequenceEqual(other.MainColors) &&
                   SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Only the two counts feed the hash; for example, 3 main and 2 special colors give 3 *
            // 397 = 1191, then 1191 ^ 2 = 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }
        #endregion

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
