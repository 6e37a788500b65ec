/*
 * Describes a conventional wedge by identity strings, numeric values, a wave type, a velocity and
 * a nested offset, and decides equality field by field. Strings and the enum are matched exactly,
 * doubles through Comparison.AreApproximatelyEqual, and the offset through
 * ConventionalWedgeOffsetSetup.Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup.Conventional
{
	public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
	{
		public string ModelName;
		public string Serie;
		public string SerialNumber;

		public double Angle;
		public double Delay;
		public double Length;
		public double Width;
		public double Height;

		public WaveType WaveType;

		public double Velocity;
		public ConventionalWedgeOffsetSetup Offset;

		public double WedgeAngle;
		public double Inset;
		
		public bool Equals(ConventionalWedgeSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;

			// ModelName, Serie and Offset are called on directly, so this instance needs them
			// non-null; SerialNumber goes through static Equals, where two nulls match. The chain
			// stops at the first mismatch.
			return ModelName.Equals(other.ModelName)
			       && Serie.Equals(other.Serie)
			       && Equals(SerialNumber, other.SerialNumber)
			       && Comparison.AreApproximatelyEqual(Angle, other.Angle)
			       && Comparison.AreApproximatelyEqual(Delay, other.Delay)
			       && Comparison.AreApproximatelyEqual(Length, other.Length)
			       && Comparison.AreApproximatelyEqual(Width, other.Width)
			       && Comparison.AreApproximatelyEqual(Height, other.Height)
			       && Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle)
			       && Comparison.AreApproximatelyEqual(Inset, other.Inset)
			       && WaveType == other.WaveType
			       && Comparison.AreApproximatelyEqual(Velocity, other.Velocity)
			       && Offset.Equals(other.Offset);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ConventionalWedgeSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
