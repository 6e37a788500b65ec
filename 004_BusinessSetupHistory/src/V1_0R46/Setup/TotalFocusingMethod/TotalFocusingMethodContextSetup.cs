using System;

using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
	/// <summary>
	/// TFM context
	/// </summary>
	public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
	{
		/// <summary>
		/// identifier
		/// </summary>
		public int Identifier;

		/// <summary>
		/// the scan offset (mm) of the synthetic probe at the first inspected step
		/// </summary>
		public double ScanOffset;

		/// <summary>
		/// the index offset (mm) of the synthetic probe at the first inspected step
		/// </summary>
		public double IndexOffset;

		/// <summary>
		/// the depth offset min interval
		/// </summary>
		public double DepthOffsetIntervalMin;

		/// <summary>
		/// the depth offset max interval
		/// </summary>
		public double DepthOffsetIntervalMax;

		/// <summary>
		/// the gain offset of the TFM
		/// </summary>
		public double GainOffset;

		/// <summary>
		/// the sizing curve
		/// </summary>
		public SizingCurveSetup SizingCurve = new SizingCurveSetup();

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		public bool Equals( TotalFocusingMethodContextSetup other )
		{
			if( other == null )
			{
				return false; // Only the same type is equal => No need to test further
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; // same reference is the same object => No need to test further
			}

			// Identifier compares exactly and the offsets and gain within the default tolerance of
			// AreApproximatelyEqual. SizingCurve goes through the static object.Equals, so two
			// null curves also count as equal.
			return Identifier == other.Identifier &&
			       Math.Comparison.AreApproximatelyEqual( ScanOffset, other.ScanOffset ) &&
			       Math.Comparison.AreApproximatelyEqual( IndexOffset, other.IndexOffset ) &&
			       Math.Comparison.AreApproximatelyEqual( DepthOffsetIntervalMin, other.DepthOffsetIntervalMin ) &&
			       Math.Comparison.AreApproximatelyEqual( DepthOffsetIntervalMax, other.DepthOffsetIntervalMax ) &&
			       Math.Comparison.AreApproximatelyEqual( GainOffset, other.GainOffset ) &&
			       Equals( SizingCurve, other.SizingCurve );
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

			return Equals( (TotalFocusingMethodContextSetup)obj );
		}

		public override int GetHashCode()
		{
			// Only Identifier is hashed, since Equals compares the doubles within a tolerance.
			return Identifier.GetHashCode();
		}
		
		/// <summary>
		/// Clone this instance
		/// </summary>
		/// <returns></returns>
		public TotalFocusingMethodContextSetup Clone()
		{
			// MemberwiseClone copies SizingCurve by reference, so the clone gets its own copy of
			// the sizing curve here.
			var clone = MemberwiseClone() as TotalFocusingMethodContextSetup;
			clone.SizingCurve = SizingCurve?.Clone();
			return clone;
		}
	}
}
