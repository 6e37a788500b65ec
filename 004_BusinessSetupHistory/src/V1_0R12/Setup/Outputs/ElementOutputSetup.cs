// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R12.Setup.Outputs
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// Describe the element.
	/// </summary>
	public class ElementOutputSetup : IEquatable<ElementOutputSetup>
	{
		public double Delay;
		public int Index;
		public int State;

		public bool Equals(ElementOutputSetup other)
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
				Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
				&& (Index == other.Index)
				&& (State == other.State));
		}

		public override bool Equals(object other)
		{
			return Equals(other as ElementOutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

	}
}
