/*
 * Groups six ordered lists of palettes, one list per palette family, with value equality and a
 * deep copy. Equals checks the lists in declaration order and stops at the first one that differs,
 * comparing palettes through PaletteSetup.Equals. Clone builds a new list of PaletteSetup clones
 * for each family, so the copy shares no list or palette object with the original.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class PalettesSetup : System.IEquatable<PalettesSetup>
    {
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();

        public bool Equals(PalettesSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Each family must hold the same palettes in the same order. Moving a palette to
            // another family, or swapping two palettes, makes the setups unequal.
            return this.AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
                this.PositionPalettes.SequenceEqual(other.PositionPalettes) &&
                this.TofdPalettes.SequenceEqual(other.TofdPalettes) &&
                this.TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes) &&
                this.TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes) &&
                this.CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes);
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
            // ToList and the List constructor give the same result here. All six lists must be
            // non-null, because Select is called on each of them directly.
            return new PalettesSetup
            {
                AmplitudePalettes               = this.AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes                = new List<PaletteSetup>(this.PositionPalettes.Select(setup => setup.Clone())),
                TofdPalettes                    = new List<PaletteSetup>(this.TofdPalettes.Select(setup => setup.Clone())),
                TFMZoneOfInfluencePalettes      = new List<PaletteSetup>(this.TFMZoneOfInfluencePalettes.Select(setup => setup.Clone())),
                TFMAmplitudePalettes            = new List<PaletteSetup>(this.TFMAmplitudePalettes.Select(setup => setup.Clone())),
                CouplingCheckPalettes           = new List<PaletteSetup>(this.CouplingCheckPalettes.Select(setup => setup.Clone()))
            };
        }
    }
};
