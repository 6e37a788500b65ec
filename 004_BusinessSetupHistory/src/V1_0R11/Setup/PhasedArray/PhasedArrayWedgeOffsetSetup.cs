// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// Probe Wedge offset current setup.
	/// </summary>
	public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
	{
		public double Primary;
		public double Secondary;
		public double Tertiary;

		public bool Equals(PhasedArrayWedgeOffsetSetup other)
		{
			if (other == null)
			{
				return false;
			}

			// if they are the same reference
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return (
				Comparison.AreApproximatelyEqual(Primary, other.Primary)
				&& Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
				&& Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary)
			);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PhasedArrayWedgeOffsetSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
