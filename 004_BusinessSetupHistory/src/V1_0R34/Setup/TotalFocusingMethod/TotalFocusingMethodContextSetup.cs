/*
 * Holds one context's identifier together with its scan, index, depth-interval and gain offsets.
 * Two contexts are compared with an exact Identifier and default-tolerance doubles, and a context
 * copies itself with MemberwiseClone.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R34.Setup.TotalFocusingMethod
{
	public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
	{
		public int Identifier;

		public double ScanOffset;

		public double IndexOffset;

		public double DepthOffsetIntervalMin;

		public double DepthOffsetIntervalMax;

		public double GainOffset;

		public bool Equals(TotalFocusingMethodContextSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return this.Identifier == other.Identifier &&
				   Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset) &&
				   Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset) &&
				   Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
				   Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
				   Comparison.AreApproximatelyEqual(this.GainOffset, other.GainOffset);
		}


		/// <summary>
		/// The object overload rejects any other runtime type, subclasses included, before the
		/// typed Equals runs.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((TotalFocusingMethodContextSetup)obj);
		}


		public override int GetHashCode()
		{
			// Only Identifier is hashed, since Equals compares the doubles within a tolerance.
			return Identifier.GetHashCode();
		}


		/// <summary>
		/// MemberwiseClone yields a fully independent copy here, because every field is a value
		/// type.
		/// </summary>
		public TotalFocusingMethodContextSetup Clone()
		{
			return MemberwiseClone() as TotalFocusingMethodContextSetup;
		}
	}
}
