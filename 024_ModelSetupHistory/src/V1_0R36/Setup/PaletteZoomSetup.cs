/*
 * Holds a palette type, zoom and pan, and provides a field-by-field copy and value-based equality
 * over those three fields.
 */
using System;
using ModelSetupHistory.V1_0R36.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R36.Setup
{
	public class PaletteZoomSetup
	{
		#region Public Fields

		public PaletteType PaletteType;
		public double Zoom;
		public double Pan;

		public PaletteZoomSetup Clone()
		{
			return new PaletteZoomSetup { PaletteType = PaletteType, Zoom = Zoom, Pan = Pan, };
		}

		#endregion

		#region Protected Methods

		public override bool Equals(object obj)
		{
			if (!(obj is PaletteZoomSetup)) return false;
			// Equals(c) binds to the private typed overload, so the comparison runs on the three
			// fields and does not call this method again.
			var c = obj as PaletteZoomSetup; return Equals(c);
		}

		/// <summary>
		/// double.Equals is used instead of ==, so two NaN zooms or two NaN pans count as equal.
		/// </summary>
		private bool Equals(PaletteZoomSetup other) => PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);

		/// <summary>
		/// Hashes the same three fields that Equals compares, mixing them by multiplying by 397 and
		/// XOR-ing.
		/// </summary>
		public override int GetHashCode() => (((int)PaletteType * 397) ^ Zoom.GetHashCode()) * 397 ^ Pan.GetHashCode();

		#endregion
	}
}
