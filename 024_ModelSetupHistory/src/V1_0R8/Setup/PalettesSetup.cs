/*
 * Groups five lists of palette setups, one per palette family, compares two groups element by
 * element and produces deep copies. Each list starts empty, and Equals and Clone both read every
 * list without a null check, so every list must stay non-null.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R8.Setup
{
    public class PalettesSetup : System.IEquatable<PalettesSetup>
    {
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();

        public bool Equals(PalettesSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Lists match only when they have the same length and pairwise equal PaletteSetup
            // items in the same order; the checks stop at the first family that differs.
            return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
                   PositionPalettes.SequenceEqual(other.PositionPalettes) &&
                   TofdPalettes.SequenceEqual(other.TofdPalettes) &&
                   TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes) &&
                   TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as PalettesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Builds a new list for each family from each element's own Clone, so editing the copy's
        /// lists does not touch this instance's lists.
        /// </summary>
        public PalettesSetup Clone()
        {
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
            };
        }
    }
}
