/*
 * Holds six named lists of palettes and gives them value equality and a deep copy. Each list is
 * compared with SequenceEqual. That uses PaletteSetup's typed Equals through its IEquatable
 * implementation, so two palettes match when both of their color lists match in order. Clone
 * copies every palette through PaletteSetup.Clone. As a result, the copy's six lists, its palettes
 * and their color lists are all new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R23.Setup
{
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();

        public bool Equals(PalettesSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // All six lists must match in length and order, and equal palettes in a different
            // order make the setups unequal. A null list on either side throws, because
            // SequenceEqual rejects a null sequence.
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
            // Each palette is cloned at its position, so order is kept and Equals between the copy
            // and this setup returns true.
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                CouplingCheckPalettes = CouplingCheckPalettes.Select(setup => setup.Clone()).ToList(),
            };
        }
    }
}
