/*
 * Holds a palette as two ordered lists of colour strings, main and special, with ordered equality,
 * a count-based hash and a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R3.Setup
{
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        public List<string> MainColors = new List<string>();

        public List<string> SpecialColors = new List<string>();

        public bool  Equals(PaletteSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Only the list lengths are hashed, so palettes with the same counts collide, but
            // equal palettes always hash alike. For example, 3 main colours and 1 special colour
            // give (3*397) ^ 1 = 1190.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        /// <summary>
        /// New lists are built from the old ones, so adding or removing colours on the copy does
        /// not affect the original. The strings themselves are shared.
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
