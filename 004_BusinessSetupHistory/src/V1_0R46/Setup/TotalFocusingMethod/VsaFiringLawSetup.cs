using System;

using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
	/// <summary>
	/// Vsa Firing Law Setup
	/// </summary>
	public class VsaFiringLawSetup : IEquatable<VsaFiringLawSetup>
	{
		/// <summary>
		/// Angle Start in degree
		/// </summary>
		public double AngleStart;

		/// <summary>
		/// Angle Stop in degree
		/// </summary>
		public double AngleStop;

		/// <summary>
		/// Angle step in degree
		/// </summary>
		public double AngleStep;

		/// <summary>
		/// Beam quantity of the law
		/// </summary>
		public int BeamQuantity;

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		public bool Equals( VsaFiringLawSetup other )
		{
			if( other == null )
			{
				return false; // Only the same type is equal => No need to test further
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; // same reference is the same object => No need to test further
			}

			// The three angles compare within the default tolerance of AreApproximatelyEqual and
			// BeamQuantity exactly. All four must match.
			return Math.Comparison.AreApproximatelyEqual( AngleStart, other.AngleStart ) &&
			       Math.Comparison.AreApproximatelyEqual( AngleStop, other.AngleStop ) &&
			       Math.Comparison.AreApproximatelyEqual( AngleStep, other.AngleStep ) &&
			       BeamQuantity == other.BeamQuantity;
		}

		public override bool Equals( object obj )
		{
			if( obj == null )
			{
				return false; // Only the same type is equal
			}

			if( ReferenceEquals( this, obj ) )
			{
				return true; // same reference is the same object
			}

			if( obj.GetType() != GetType() )
			{
				return false; // only the same type is equal
			}

			return Equals( (VsaFiringLawSetup)obj );
		}

		public override int GetHashCode()
		{
			// A constant hash keeps laws whose angles differ only within the tolerance, and so are
			// equal, in the same bucket.
			return 0;
		}

		/// <summary>
		/// Clone this instance
		/// </summary>
		/// <returns></returns>
		public VsaFiringLawSetup Clone()
		{
			// All fields are values, so MemberwiseClone gives a fully independent copy.
			return MemberwiseClone() as VsaFiringLawSetup;
		}
	}
}
