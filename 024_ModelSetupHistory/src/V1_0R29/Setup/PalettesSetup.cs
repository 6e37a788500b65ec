/*
 * Groups seven lists of PaletteSetup, one per palette kind, with list-by-list equality and a deep
 * clone. Equals and Clone both walk the lists in the same order in which the fields are declared.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        /// <summary>
        /// All seven lists start empty rather than null. Equals and Clone call into each list
        /// directly, so none may be set to null.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TfmPhaseCoherencePalettes = new List<PaletteSetup>();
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

            // Each of the seven lists must match in length and order. Items are compared through
            // PaletteSetup.Equals, which SequenceEqual's default comparer picks up through
            // IEquatable<PaletteSetup>. The first list that differs short-circuits the rest.
            return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) && PositionPalettes.SequenceEqual(other.PositionPalettes) && TofdPalettes.SequenceEqual(other.TofdPalettes) &&
            TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes) && TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes) &&
            TfmPhaseCoherencePalettes.SequenceEqual(other.TfmPhaseCoherencePalettes) && CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes);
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
            // Each palette is cloned on its own, so the copy shares no PaletteSetup or color list
            // with the original.
            return new PalettesSetup()
            {
                AmplitudePalettes = AmplitudePalettes.Select((PaletteSetup setup) => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select((PaletteSetup setup) => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select((PaletteSetup setup) => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select((PaletteSetup setup) => setup.Clone()).ToList(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Select((PaletteSetup setup) => setup.Clone()).ToList(),
                TfmPhaseCoherencePalettes = TfmPhaseCoherencePalettes.Select((PaletteSetup setup) => setup.Clone()).ToList(),
                CouplingCheckPalettes = CouplingCheckPalettes.Select((PaletteSetup setup) => setup.Clone()).ToList(),
            };
        }
    }
}
