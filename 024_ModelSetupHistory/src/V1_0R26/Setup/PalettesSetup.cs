/*
 * Groups six lists of palette settings, and compares and deep-copies them list by list. For two
 * instances to be equal, every list must hold equal elements in the same order. The clone builds
 * new lists of cloned elements, so changes to the copy leave the source untouched.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R26.Setup
{
  public class PalettesSetup : IEquatable<PalettesSetup>
  {
    /// <summary>
    /// Each list starts empty. Equals and Clone expect all six to be non-null, because
    /// SequenceEqual and Select throw on a null source.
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

      // Elements are compared by PaletteSetup's own equality through the default comparer. One
      // extra, missing or reordered palette in any list makes the whole result false.
      return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
             PositionPalettes.SequenceEqual(other.PositionPalettes) &&
             TofdPalettes.SequenceEqual(other.TofdPalettes) &&
             TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes) &&
             TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes) &&
             CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes);
    }

    public override bool Equals(object other) { return Equals(other as PalettesSetup); }
    public override int GetHashCode() { return base.GetHashCode(); }

    public PalettesSetup Clone() =>
      new PalettesSetup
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
