/*
 * Holds two ordered lists of color strings, compared in order, hashed by their counts and copied
 * into new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        #region Fields

        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        #endregion Fields

        #region Methods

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
            // String equality is ordinal and case-sensitive, so entries that differ only in letter
            // case count as different.
            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // * binds before ^; for example, 3 main and 2 special colors give 1191 ^ 2 = 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // The new lists hold the same immutable strings, so changing one list leaves the other
            // unchanged.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }

        #endregion Methods
    }
}
