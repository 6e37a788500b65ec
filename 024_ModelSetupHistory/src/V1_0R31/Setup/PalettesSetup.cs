using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R31.Setup
{
	/// <summary>
	/// Palettes grouped by kind, with one list per kind.
	/// </summary>
	public class PalettesSetup : IEquatable<PalettesSetup>
	{
		public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();

		public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();

		public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();

		public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();

		public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();

		public List<PaletteSetup> TfmPhaseCoherencePalettes = new List<PaletteSetup>();

		public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();

		/// <summary>
		/// Determines whether the specified <see cref="PalettesSetup" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="PalettesSetup" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="PalettesSetup" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(PalettesSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Each list is compared in order with PaletteSetup.Equals. A palette moved within its
			// list, or into the list of another kind, makes the setups unequal.
			return this.AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
				this.PositionPalettes.SequenceEqual(other.PositionPalettes) &&
				this.TofdPalettes.SequenceEqual(other.TofdPalettes) &&
				this.TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes) &&
				this.TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes) &&
				this.TfmPhaseCoherencePalettes.SequenceEqual(other.TfmPhaseCoherencePalettes) &&
				this.CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes);
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			return this.Equals(other as PalettesSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public PalettesSetup Clone()
		{
			// Every palette of every kind is cloned, so the copy shares no PaletteSetup or colour
			// list with this one. A new palette list has to be added both here and in Equals.
			return new PalettesSetup
			{
				AmplitudePalettes = this.AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
				PositionPalettes = this.PositionPalettes.Select(setup => setup.Clone()).ToList(),
				TofdPalettes = this.TofdPalettes.Select(setup => setup.Clone()).ToList(),
				TFMZoneOfInfluencePalettes = this.TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
				TFMAmplitudePalettes = this.TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
				TfmPhaseCoherencePalettes = this.TfmPhaseCoherencePalettes.Select(setup => setup.Clone()).ToList(),
				CouplingCheckPalettes = this.CouplingCheckPalettes.Select(setup => setup.Clone()).ToList(),
			};
		}
	}
}
