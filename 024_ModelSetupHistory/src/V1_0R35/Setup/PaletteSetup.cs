/*
 * Stores a palette as ordered lists of main and special color strings, compares them entry by
 * entry and copies both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        #region EqualityComparison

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

            return this.MainColors.SequenceEqual(other.MainColors) && this.SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // * binds tighter than ^, so 2 main and 1 special color give (2*397)^1 = 795. The
            // counts match whenever Equals holds.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        #endregion

        public PaletteSetup Clone()
        {
            // Copying the lists is enough for a deep copy because the string entries are
            // immutable.
            return new PaletteSetup
            {
                MainColors = new List<string>(this.MainColors),
                SpecialColors = new List<string>(this.SpecialColors),
            };
        }
    }
}
