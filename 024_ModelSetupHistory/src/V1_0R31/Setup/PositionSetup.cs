/*
 * Stores one position value with its position type and reference axis, with approximate equality
 * and a deep copy.
 */
namespace ModelSetupHistory.V1_0R31.Setup
{
	using System;
	using ModelSetupHistory.V1_0R31.Setup.Enums;

	public class PositionSetup : IEquatable<PositionSetup>
	{
		public double Value;

		public PositionType Type;

		public AxisType ReferenceAxisType;

		public bool Equals(PositionSetup other)
		{
			if (other == null)
				return false;

			// Value is compared through the overload without a tolerance argument, unlike
			// GeoCoordinateSetup, which passes 1e-06. Type and ReferenceAxisType must match
			// exactly.
			return (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(this.Value, other.Value) &&
				this.Type == other.Type &&
				this.ReferenceAxisType == other.ReferenceAxisType);
		}

		public override bool Equals(object other)
		{
			return this.Equals(other as PositionSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public PositionSetup Clone()
		{
			return new PositionSetup
			{
				Value = Value,
				Type = Type,
				ReferenceAxisType = ReferenceAxisType
			};
		}
	}
}
