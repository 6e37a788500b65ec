/*
 * Holds two ordered lists of color strings, main and special, with ordered comparison and a copy
 * that gives each list its own storage.
 */
namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PaletteSetup: IEquatable<PaletteSetup> {
        ///<summary>List of colors to display signals amplitude</summary>
        public List<string> MainColors = new List<string>();

        ///<summary>List of colors to show specific amplitude</summary>
        public List<string> SpecialColors = new List<string>();

        ///<summary>Compare current palette setup to other</summary>
        public bool Equals(PaletteSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Strings are compared in order with default string equality, so the same colors in
            // another order are unequal.
            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other) => Equals(other as PaletteSetup);

        /// <summary>
        /// Multiplication binds tighter than XOR, so 3 main and 2 special colors give 3*397 = 1191,
        /// then 1191^2 = 1189.
        /// </summary>
        public override int GetHashCode() => MainColors.Count * 397 ^ SpecialColors.Count;

        ///<summary>Clone palette setup</summary>
        public PaletteSetup Clone() => new PaletteSetup {MainColors = new List<string>(MainColors),
                                                        SpecialColors = new List<string>(SpecialColors)};
    }
}
