/*
 * Keeps a palette as two ordered lists of colour strings, compared element by element, with a hash
 * built from the two list lengths.
 */
namespace ModelSetupHistory.V1_0R11.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Enums;

	#region PalettesSetup
	public class PaletteSetup : IEquatable<PaletteSetup>
	{
		public List<string> MainColors = new List<string>();
		public List<string> SpecialColors = new List<string>();

		#region IEquatable
		public bool Equals(PaletteSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			return MainColors.SequenceEqual(other.MainColors)
				   && SpecialColors.SequenceEqual(other.SpecialColors);
		}
		public override bool Equals(object other) { return this.Equals(other as PaletteSetup); }
		/// <summary>
		/// Multiplication binds tighter than XOR, so 2 main and 3 special colours give 794 ^ 3 =
		/// 793.
		/// </summary>
		public override int GetHashCode() { return MainColors.Count * 397 ^ SpecialColors.Count; }
		#endregion IEquatable

		/// <summary>
		/// Copying the lists is enough because strings are immutable, and the clone's lists can
		/// change without touching the original.
		/// </summary>
		public PaletteSetup Clone()
		{
			return new PaletteSetup
			{
				MainColors = new List<string>(MainColors),
				SpecialColors = new List<string>(SpecialColors)
			};
		}
	}
	#endregion
}
