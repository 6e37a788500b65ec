/*
 * Groups six ordered lists of palette setups by kind and gives them list-wise value equality and a
 * deep copy. Equality walks the lists in a fixed order and stops at the first pair that differs.
 * Clone rebuilds every list from each element's own Clone. The field initializers give every list
 * an empty, non-null start, and both methods depend on that.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R24.Setup
{
    public class PalettesSetup : System.IEquatable<PalettesSetup>
    {
        public bool Equals(PalettesSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SequenceEqual compares element by element, in order, using PaletteSetup's equality.
            // Equal members in a different order, or lists of different lengths, make the whole
            // setup unequal, and a null list on either side throws.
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

        public PalettesSetup Clone()
        {
            // Each new list keeps the source's element order, and none of the new lists is shared
            // with the source.
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                CouplingCheckPalettes = CouplingCheckPalettes.Select(setup => setup.Clone()).ToList()
            };
        }

        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();
    }
}
