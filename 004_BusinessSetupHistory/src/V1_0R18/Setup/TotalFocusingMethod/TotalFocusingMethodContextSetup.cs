using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.TotalFocusingMethod
{
	/// <summary>
	/// One focusing point set with its depth window and gain offset.
	/// </summary>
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
			// Identifier exact. Offsets and gain use the default tolerance.
			return Identifier == other.Identifier &&
				Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
				Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
				Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
				Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
				Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
		}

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
			// The multiplications may overflow, and unchecked makes them wrap instead of throwing
			// whatever the project's overflow setting is.
			unchecked
			{
				var hashCode = Identifier;
				hashCode = (hashCode * 397) ^ ScanOffset.GetHashCode();
				hashCode = (hashCode * 397) ^ IndexOffset.GetHashCode();
				hashCode = (hashCode * 397) ^ DepthOffsetIntervalMin.GetHashCode();
				hashCode = (hashCode * 397) ^ DepthOffsetIntervalMax.GetHashCode();
				hashCode = (hashCode * 397) ^ GainOffset.GetHashCode();
				return hashCode;
			}
		}
		
		/// <summary>
		/// MemberwiseClone gives an independent copy, because all fields are value types.
		/// </summary>
		public TotalFocusingMethodContextSetup Clone()
		{
			return MemberwiseClone() as TotalFocusingMethodContextSetup;
		}
	}
}
