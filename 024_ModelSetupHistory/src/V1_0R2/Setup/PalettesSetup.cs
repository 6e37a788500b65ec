/*
 * Groups four palette lists (amplitude, position, TOFD and zone-of-influence) with ordered
 * equality and a deep copy. Equals compares each list with SequenceEqual, which uses
 * PaletteSetup's typed Equals for each element. Clone copies each palette through
 * PaletteSetup.Clone, so no palette or color list is shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R2.Setup
{
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        /// <summary>
        /// All four lists start empty, and Equals and Clone call methods on them directly, so none
        /// may be set to null.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();

        public bool Equals(PalettesSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The lists compare by length and in order: a list of two palettes never equals one of
            // three, and swapping two palettes makes the setups unequal.
            return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
                   PositionPalettes.SequenceEqual(other.PositionPalettes) &&
                   TofdPalettes.SequenceEqual(other.TofdPalettes) &&
                   TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes);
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
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList() 
            };
        }
    }
}
