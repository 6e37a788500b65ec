using System;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
{
	/// <summary>
	/// Phased-array probe setup. Equality covers every field, and the nested transducer, wedge and
	/// dual wedge parts are compared by value.
	/// </summary>
	public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup> 
	{
		public PhasedArrayProbeType ProbeType;
		public bool IsIntegratedWedge;
		public PhasedArrayTransducerSetup Pulser;
		public PhasedArrayTransducerSetup Receiver;
		public PhasedArrayWedgeSetup Wedge;
		public PhasedArrayDualWedgeSetup DualWedge;
		public ProbeOrientation Orientation;

		/// <summary>
		/// Tells if this object is equal to another PhasedArrayProbeSetup
		/// </summary>
		/// <param name="other">the other PhasedArrayProbeSetup to compare with this one</param>
		/// <returns>true if objects are equal, otherwise false</returns>
		public bool Equals(PhasedArrayProbeSetup other)
		{
			if (other == null)
				return false;

			// The same instance short-circuits the field-by-field comparison.
			if (this == other)
				return true;

			return (ProbeType == other.ProbeType
				&& IsIntegratedWedge == other.IsIntegratedWedge
				&& Equals(Pulser, other.Pulser)
				&& Equals(Receiver, other.Receiver)
				&& Equals(Wedge, other.Wedge)
				&& Equals(DualWedge, other.DualWedge)
				&& Orientation == other.Orientation);
		}

		/// <summary>
		/// overrides object.Equals
		/// </summary>
		/// <param name="obj">the other instance as an object</param>
		/// <returns>true if this object and other are equal</returns>
		public override bool Equals(object obj)
		{
			// Null or any other type gives false.
			return obj is PhasedArrayProbeSetup && Equals((PhasedArrayProbeSetup)obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
