/*
 * Holds a palette as two ordered lists of color strings, main and special. Equality depends on
 * order, and the copy builds new lists.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R7.Setup
{
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        #region Members

        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        #endregion Members

        #region Operators

        public bool Equals(PaletteSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Both lists must hold the same strings in the same order, compared by value.
            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is the main count times 397, XORed
            // with the special count. For example, 3 main and 2 special colors give 1191 XOR 2,
            // which is 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        #endregion Operators

        #region Methods

        public PaletteSetup Clone()
        {
            // New lists are built, so adding or removing colors on the copy leaves the source
            // unchanged. The strings themselves are shared, as they are immutable.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }

        #endregion Methods
    }
}
