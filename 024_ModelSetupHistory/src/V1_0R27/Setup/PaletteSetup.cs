/*
 * Holds a palette as two ordered lists of colour strings, with value equality, a hash built from
 * the list counts and a copy that rebuilds both lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class PaletteSetup : System.IEquatable<PaletteSetup>
    {
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        public bool Equals(PaletteSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Strings compare ordinally and position matters, so reordering the colours makes two
            // palettes unequal.
            return this.MainColors.SequenceEqual(other.MainColors)
                && this.SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR: 3 main colours and 2 special colours give 1191 ^ 2
            // = 1189. Equal palettes have equal counts and therefore equal hashes.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            return new PaletteSetup
            {
                MainColors = new List<string>(this.MainColors),
                SpecialColors = new List<string>(this.SpecialColors)
            };
        }
    }
};
