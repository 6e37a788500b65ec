using System;
using Math = BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
{
	/// <summary>
	/// The setup of an axis of the layout
	/// </summary>
	public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
	{
		/// <summary>
		/// The type of the layout
		/// </summary>
		public PhasedArrayAxisLayoutType Type;

		/// <summary>
		/// The size of the blind zone, in mm.
		/// </summary>
		public double CasingLength;

		/// <summary>
		/// Distance separating two adjacent elements, in mm.
		/// </summary>
		public double ElementGap;

		/// <summary>
		/// The size of the activate zone, in mm
		/// </summary>
		public double ElementLength;

		/// <summary>
		/// The number of element on the axis
		/// </summary>
		public int ElementQuantity;

		/// <summary>
		/// The reference point
		/// </summary>
		public double ReferencePoint;

		public bool Equals( PhasedArrayAxisLayoutSetup other )
		{
			if( other == null )
			{
				return false; // Only the same type is equal => No need to test further
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; // same reference is the same object => No need to test further
			}

			// Lengths and ReferencePoint compare within 1e-14 mm. Type and ElementQuantity compare
			// exactly, so one element more or less always makes the layouts differ.
			return Type.Equals( other.Type ) &&
			       Math.Comparison.AreApproximatelyEqual( CasingLength, other.CasingLength, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( ElementGap, other.ElementGap, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( ElementLength, other.ElementLength, 1e-14 ) &&
			       ElementQuantity.Equals( other.ElementQuantity ) &&
			       Math.Comparison.AreApproximatelyEqual( ReferencePoint, other.ReferencePoint, 1e-14 );
		}

		public override bool Equals( object obj )
		{
			// A null or unrelated object fails the as-cast and yields false.
			PhasedArrayAxisLayoutSetup otherInMemory = obj as PhasedArrayAxisLayoutSetup;
			return otherInMemory != null && Equals( otherInMemory );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
