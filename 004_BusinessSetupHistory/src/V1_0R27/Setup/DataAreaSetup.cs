/*
 * Holds scan and index ranges with their resolutions, compared field by field with a 1e-14
 * tolerance.
 */
using System;
using MathHelper = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class DataAreaSetup : IEquatable<DataAreaSetup>
	{
		public double ScanStart;
		public double ScanEnd;
		public double ScanResolution;
		public double IndexStart;
		public double IndexEnd;
		public double IndexResolution;
      
		public bool Equals(DataAreaSetup other)
		{
			// A null argument gives false. There is no reference shortcut, so the same instance
			// still runs all six comparisons.
			if (other == null) return false;

			return  MathHelper.Comparison.AreApproximatelyEqual(ScanStart,        other.ScanStart, 1e-14)        &&
			        MathHelper.Comparison.AreApproximatelyEqual(ScanEnd,          other.ScanEnd, 1e-14)          &&
			        MathHelper.Comparison.AreApproximatelyEqual(ScanResolution,   other.ScanResolution, 1e-14)   &&
			        MathHelper.Comparison.AreApproximatelyEqual(IndexStart,       other.IndexStart, 1e-14)       &&
			        MathHelper.Comparison.AreApproximatelyEqual(IndexEnd,         other.IndexEnd, 1e-14)         &&
			        MathHelper.Comparison.AreApproximatelyEqual(IndexResolution,  other.IndexResolution, 1e-14);
		}

		public override bool Equals(object other) => Equals(other as DataAreaSetup);

		/// <summary>
		/// Every instance hashes to 0. This keeps hashing consistent with the tolerant Equals, but
		/// all instances land in one hash bucket.
		/// </summary>
		public override int GetHashCode() => 0;

		/// <summary>
		/// MemberwiseClone copies the six doubles, so the clone shares no mutable state with the
		/// source.
		/// </summary>
		public DataAreaSetup Clone() => MemberwiseClone() as DataAreaSetup;
	}
}
