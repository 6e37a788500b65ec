using BaseUtil.Net.Math;
using System;

namespace Minoza.BusinessCore.Setup
{
	/// <summary>
	/// Angular part of a composite weld section
	/// </summary>
	public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
	{
		/// <summary>
		/// Angle of this section relative to the joint and component plate surface.
		/// Expressed in degrees.
		/// </summary>
		public double Angle;

		/// <summary>
		/// Height measured on the joint and component plate surface, from the component plate surface to the end of the section.
		/// This height value includes possible gap between joint and angular sections.
		/// </summary>
		public double Height;

		/// <summary>
		/// Height and Angle are compared with a 1e-14 tolerance rather than exactly, so values that
		/// differ only by rounding still count as equal. A null argument gives false.
		/// </summary>
		public bool Equals(AngularWeldSectionSetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
				Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14);
		}

		/// <summary>
		/// Any argument that is not an AngularWeldSectionSetup becomes null through "as", and so
		/// gives false.
		/// </summary>
		public override bool Equals(object other)
		{
			return Equals(other as AngularWeldSectionSetup);
		}

		public override int GetHashCode()
		{
			// Equality is approximate, so a constant keeps hash codes equal for equal objects.
			return 0;
		}
	}
}
