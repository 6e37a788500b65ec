/*
 * Groups six independent palette lists and treats the whole set as one value. Equals checks each
 * list in order with PaletteSetup equality and stops at the first list that differs. Clone
 * rebuilds every list from PaletteSetup.Clone copies, so source and clone share no palette object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        /// <summary>
        /// Every list starts empty rather than null, which Equals and Clone rely on because they
        /// call SequenceEqual and Select on each list directly.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();

        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();

        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();

        #region IEquatable
        public bool Equals(PalettesSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Both the order of the lists and the order of palettes inside each list matter; a
            // palette moved from index 0 to index 1 makes the setups unequal.
            return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
                   PositionPalettes.SequenceEqual(other.PositionPalettes) &&
                   TofdPalettes.SequenceEqual(other.TofdPalettes) &&
                   TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes) &&
                   TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes) &&
                   CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PalettesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Each Select(...).ToList() yields a new list of new PaletteSetup objects, so editing a
        /// palette's colors in the clone does not touch the source.
        /// </summary>
        public PalettesSetup Clone()
        {
            return new PalettesSetup()
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                CouplingCheckPalettes = CouplingCheckPalettes.Select(setup => setup.Clone()).ToList()
            };
        }
    }
}
