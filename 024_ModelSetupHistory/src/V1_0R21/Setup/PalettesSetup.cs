/*
 * Groups six ordered palette lists: amplitude, position, TOFD, TFM zone-of-influence, TFM
 * amplitude and coupling-check. Equals requires each list to match the other's in length and
 * order, with items compared through PaletteSetup's typed Equals. Clone deep-copies every palette
 * into new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        /// <summary>
        /// All six lists start empty, and Equals and Clone read them without null checks, so none
        /// of them may be set to null.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();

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

            // The lists are compared in declaration order, and the first mismatch ends the check.
            // A null list on the other side makes SequenceEqual throw ArgumentNullException.
            return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes)
                   && PositionPalettes.SequenceEqual(other.PositionPalettes)
                   && TofdPalettes.SequenceEqual(other.TofdPalettes)
                   && TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes)
                   && TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes)
                   && CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes);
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
            // Each PaletteSetup is cloned, not just the lists, so color edits in the copy do not
            // reach the original.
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
