/*
 * Holds a dual wedge's identity strings, dimensions, angles, transducer separation, sound
 * velocity, configuration and offset. Two dual wedges are compared by value: strings, flag and
 * enum exactly, the eight doubles within 1e-14, and Offset through its own Equals.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayDualWedgeSetup: System.IEquatable<PhasedArrayDualWedgeSetup>
	{
		public string Model;

		public string Serie;

		public string SerialNumber;

		public bool Damping;

		public double Angle;

		public double RoofAngle;

		public double SquintAngle;

		public double Height;

		public double Length;

		public double Width;

		public double TransducerSeparation;

		public ProbeConfigurationType ConfigurationType;

		public double Velocity;

		/// <summary>
		/// Offset compares with the default tolerance of Comparison.AreApproximatelyEqual, not the
		/// 1e-14 used for this class's own doubles.
		/// </summary>
		public PhasedArrayWedgeOffsetSetup Offset;

		public bool Equals(PhasedArrayDualWedgeSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Static object.Equals treats two nulls as equal and one null as unequal. For strings
			// it then compares by content, ordinally and case-sensitively.
			return Equals(this.Model, other.Model) &&
				   Equals(this.Serie, other.Serie) &&
				   Equals(this.SerialNumber, other.SerialNumber) &&
				   this.Damping == other.Damping &&
				   Comparison.AreApproximatelyEqual(this.Angle, other.Angle, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.RoofAngle, other.RoofAngle, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.SquintAngle, other.SquintAngle, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.Height, other.Height, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.Length, other.Length, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.Width, other.Width, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.TransducerSeparation, other.TransducerSeparation, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity, 1e-14) &&
				   this.ConfigurationType.Equals(other.ConfigurationType) &&
				   Equals(this.Offset, other.Offset);
		}


		public override bool Equals(object obj)
		{
			return this.Equals(obj as PhasedArrayDualWedgeSetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
