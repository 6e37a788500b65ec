using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup.Outputs
{
	/// <summary>
	/// Holds one element's output: an extra delay in nanoseconds added to the focal law delay, the
	/// hardware element index, and an on/off state.
	/// </summary>
	public class ElementOutputSetup 
		: IEquatable<ElementOutputSetup>
	{
		/// <summary>
		/// Gets or sets the delay (in nanosecond) of the element to add to the FocalLaw delay.
		/// </summary>
		/// <value>
		/// The delay.
		/// </value>
		public double Delay;

		/// <summary>
		/// Gets or sets the index of the Element Hardware.
		/// </summary>
		/// <value>
		/// The index.
		/// </value>
		public uint Index;

		/// <summary>
		/// Gets or sets the element state (on or off).
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is on; otherwise, <c>false</c>.
		/// </value>
		public bool State;

		#region IEquatable<ElementOutputSetup> implementation

		/// <summary>
		/// Delay allows a 1e-14 tolerance. Index and State must match exactly.
		/// </summary>
		public bool Equals(ElementOutputSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) 
				&& Index == other.Index 
                && State == other.State;
		}

		public override bool Equals(object other)
		{
			return Equals(other as ElementOutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
