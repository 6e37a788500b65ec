/*
 * Represents a palette as two ordered lists of color strings, main and special. They are compared
 * element by element and copied into new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class PaletteSetup
        : System.IEquatable<PaletteSetup>
    {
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

            // Order matters, so [a, b] and [b, a] differ, and both lists must match for equality.
            return System.Linq.Enumerable.SequenceEqual<string>(this.MainColors, other.MainColors) &&
                System.Linq.Enumerable.SequenceEqual<string>(this.SpecialColors, other.SpecialColors);
		}

		public override bool Equals(
			object other)
		{
			return this.Equals(other as PaletteSetup);
		}

        /// <summary>
        /// Multiplication binds tighter than XOR, so this is (MainColors.Count * 397) ^
        /// SpecialColors.Count. Counts 2 and 3 give 794 ^ 3 = 793.
        /// </summary>
        public override int GetHashCode()
        {
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        /// <summary>
        /// New lists with the same strings are enough, since strings are immutable.
        /// </summary>
        public PaletteSetup Clone()
        {
            return new PaletteSetup
                {
                    MainColors = new List<String>(this.MainColors),
                    SpecialColors = new List<String>(this.SpecialColors)
                };
        }

		public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();
    }
}
