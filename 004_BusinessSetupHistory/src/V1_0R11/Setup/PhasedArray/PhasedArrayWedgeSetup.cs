// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// The Wedge current setup.
	/// </summary>
	public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
	{
		public string Model;
		public string Serie;
		public string SerialNumber;
		public double Angle;
		public double Height;
		public double Length;
		public double Width;
		public double PocketDepth;
		public double Velocity;
		public PhasedArrayWedgeOffsetSetup Offset;

		public bool Equals(PhasedArrayWedgeSetup other)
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
				object.Equals(Model, other.Model)
				&& object.Equals(Serie, other.Serie)
				&& object.Equals(SerialNumber, other.SerialNumber)
				&& Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
				&& Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
				&& Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
				&& Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
				&& Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
				&& Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
				&& object.Equals(Offset, other.Offset)
			);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PhasedArrayWedgeSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

    }
}
