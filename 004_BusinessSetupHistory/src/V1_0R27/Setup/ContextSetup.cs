/*
 * Describes one context of a group, with its gates and gain curve, and compares two contexts by
 * value. Identifiers and the gain mode must match exactly, offsets and angles approximately, and
 * gates in list order. The hash uses only exactly compared data, so two equal contexts always hash
 * alike.
 */
using System;
using System.Collections.Generic;
using MathHelper = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class ContextSetup : IEquatable<ContextSetup>
	{
		public List<GateSetup>  GateSetups          = new();
		public uint             ID;
		public double           BeamDelay;
		public double           GainOffset;
		public double           SumGain;
		public Enums.SumGainMode SumGainMode;
		public double           SkewAngle;
		public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;
		public double           ScanOffset;
		public double           IndexOffset;
		public double           RefractedAngle;

		public bool Equals(ContextSetup other)
		{
			// A null argument gives false. The same instance gives true at once.
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Gate lists are equal when they are the same list, including both being null, or when
			// both exist and match element by element. SumGain is ignored when both modes are
			// Auto. ScanOffset and IndexOffset use the helper's default tolerance instead of
			// 1e-14. The gain curves go through the static Equals, so two null curves match.
			return ID                    == other.ID
			       && (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && System.Linq.Enumerable.SequenceEqual(GateSetups, other.GateSetups)))
			       && MathHelper.Comparison.AreApproximatelyEqual(BeamDelay,                    other.BeamDelay, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(GainOffset,                   other.GainOffset, 1e-14)
			       && SumGainMode         == other.SumGainMode
			       && (SumGainMode        == Enums.SumGainMode.Auto || MathHelper.Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 1e-14))
			       && MathHelper.Comparison.AreApproximatelyEqual(SkewAngle,                    other.SkewAngle, 1e-14)
			       && Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve)
			       && MathHelper.Comparison.AreApproximatelyEqual(ScanOffset,                   other.ScanOffset)
			       && MathHelper.Comparison.AreApproximatelyEqual(IndexOffset,                  other.IndexOffset)
			       && MathHelper.Comparison.AreApproximatelyEqual(RefractedAngle,               other.RefractedAngle, 1e-14);
		}

		public override bool Equals(object other) => Equals(other as ContextSetup);

		/// <summary>
		/// For example, two gates with ID 5 give (2*397)^5 = 794^5 = 799. Then 799*397 = 317203,
		/// and a mode hashing to 0 leaves 317203.
		/// </summary>
		public override int GetHashCode() => unchecked(((((GateSetups == null ? 0 : GateSetups.Count) * 397) ^ ID.GetHashCode()) * 397) ^ SumGainMode.GetHashCode());
	}
}
