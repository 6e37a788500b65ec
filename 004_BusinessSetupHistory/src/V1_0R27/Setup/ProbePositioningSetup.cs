/*
 * Describes where one probe sits on a connector: its scan and index offsets, its skew angle and
 * whether it is a receiver. Equality is exact on the connector and the flag, with a 1e-14
 * tolerance on the three numbers. MechanicalSetup sorts entries by connector and flag before
 * comparing them with this method.
 */
using System;
using MathHelper = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
	{
		public uint   ConnectorIdentifier;
		public double ScanOffset;
		public double IndexOffset;
		public double SkewAngle;
		public bool   IsReceiver;

		public bool Equals(ProbePositioningSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return ConnectorIdentifier == other.ConnectorIdentifier
			       && MathHelper.Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
			       && MathHelper.Comparison.AreApproximatelyEqual(SkewAngle,   other.SkewAngle, 1e-14)
			       && IsReceiver == other.IsReceiver;
		}

		public override bool Equals(object other) => Equals(other as ProbePositioningSetup);

		public override int GetHashCode() => base.GetHashCode();
	}
}
