/*
 * One context of a context group, holding its gates, delays, gain values, angles, offsets and
 * time-corrected gain curve, with value equality over them. GetHashCode mixes only the gate count,
 * the ID and SumGainMode, each of which Equals requires to match, so equal contexts hash alike
 * while differing doubles leave the hash unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R19.Setup.Enums;

namespace BusinessSetupHistory.V1_0R19.Setup
{
	public class ContextSetup : IEquatable<ContextSetup>
	{
		/// <summary>
		/// May be null: Equals treats two null lists or the same list as matching, and GetHashCode
		/// counts a null list as 0 gates.
		/// </summary>
		public List<GateSetup> GateSetups = new List<GateSetup>();
		public uint ID;
		public double BeamDelay;
        public double GainOffset;
        public double SumGain;
		public SumGainMode SumGainMode;
		public double SkewAngle;
		/// <summary>
		/// No initializer; static Equals lets it be null on either side.
		/// </summary>
		public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;
	    public double ScanOffset;
	    public double IndexOffset;
		public double RefractedAngle;

		public bool Equals(ContextSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

		    // SumGain is ignored when both contexts are in Auto sum-gain mode. ScanOffset and
		    // IndexOffset use the helper's default tolerance instead of DoublePrecision.
		    // GateSetups are compared in list order, so contexts that differ only in gates are unequal.
		    return ID == other.ID
		           && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision)
		           && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision)
				   && SumGainMode == other.SumGainMode
		           && (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision))
		           && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision)
		           && (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups)))
		           && Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve)
		           && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
		           && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(RefractedAngle,other.RefractedAngle, BusinessSetup.DoublePrecision);
		}

		public override bool Equals(object other)
		{
			// Null or another type becomes null via as and is rejected.
			return Equals(other as ContextSetup);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Example: 2 gates and ID 5 give 2, then 2 * 397 ^ 5 = 799, before SumGainMode is
				// folded in.
				var hash = (GateSetups == null ? 0 : GateSetups.Count);
				hash = (hash * 397) ^ ID.GetHashCode();
				hash = (hash * 397) ^ SumGainMode.GetHashCode();
				return hash;
			}
		}
	}
}
