namespace ModelSetupHistory.V1_0R31.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// A palette held as two ordered lists of colours written as strings.
	/// </summary>
	public class PaletteSetup : IEquatable<PaletteSetup>
	{
		public List<string> MainColors = new List<string>();

		public List<string> SpecialColors = new List<string>();

		/// <summary>
		/// Determines whether the specified <see cref="PaletteSetup" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="PaletteSetup" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="PaletteSetup" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(PaletteSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;
			
			// Colours are compared as ordinal strings in order. The same colour written in another
			// case or format counts as different.
			return this.MainColors.SequenceEqual(other.MainColors) &&
				this.SpecialColors.SequenceEqual(other.SpecialColors);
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
			return this.Equals(other as PaletteSetup);
		}

		public override int GetHashCode()
		{
			return MainColors.Count * 397 ^ SpecialColors.Count;
		}

		public PaletteSetup Clone()
		{
			// New lists hold the same strings. Strings are immutable, so the copy shares nothing
			// that can change.
			return new PaletteSetup
			{
				MainColors = new List<string>(this.MainColors),
				SpecialColors = new List<string>(this.SpecialColors)
			};
		}
	}
}
