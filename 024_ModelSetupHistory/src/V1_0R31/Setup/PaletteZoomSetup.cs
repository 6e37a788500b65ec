using System;
using ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R31.Setup
{
	/// <summary>
	/// Zoom and pan for one palette type. GroupSetup sorts these by PaletteType before comparing
	/// them.
	/// </summary>
	public class PaletteZoomSetup
	{
		public PaletteType PaletteType;

		public double Zoom;

		public double Pan;

		public PaletteZoomSetup Clone()
		{
			return new PaletteZoomSetup
			{
				PaletteType = this.PaletteType,
				Zoom = this.Zoom,
				Pan = this.Pan
			};
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Null or another type returns false here, because the typed Equals below has no null
			// check.
			if (!(obj is PaletteZoomSetup))
			{
				return false;
			}

			PaletteZoomSetup copy = obj as PaletteZoomSetup;

			return this.Equals(copy);
		}

		/// <summary>
		/// Determines whether the specified <see cref="PaletteZoomSetup" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="PaletteZoomSetup" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="PaletteZoomSetup" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		private bool Equals(PaletteZoomSetup other)
		{
			// Zoom and Pan are compared exactly with double.Equals, with no tolerance; NaN equals
			// NaN here.
			return this.PaletteType == other.PaletteType &&
				this.Zoom.Equals(other.Zoom) &&
				this.Pan.Equals(other.Pan);
		}

		public override int GetHashCode()
		{
			// unchecked lets the multiplications wrap on overflow instead of throwing. The hash
			// uses the same three fields as Equals.
			unchecked
			{
				var hashCode = (int)this.PaletteType;

				hashCode = (hashCode * 397) ^ this.Zoom.GetHashCode();
				hashCode = (hashCode * 397) ^ this.Pan.GetHashCode();

				return hashCode;
			}
		}
	}
}
