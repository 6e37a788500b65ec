using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.PhasedArray
{
	/// <summary>
	///     This class stores the phased array probe setup.
	/// </summary>
    public class PhasedArrayProbeSetup
        : System.IEquatable<PhasedArrayProbeSetup>
    {
		/// <summary>
		///     Gets or sets the type of probe.
		/// </summary>
        public PhasedArrayProbeType ProbeType;

		/// <summary>
		///     Gets or sets if the probe has an integrated wedge or not.
		/// </summary>
		public bool IsIntegratedWedge;

		/// <summary>
		///     Gets or sets the setup for the pulser part of the transducer.
		/// </summary>
		public PhasedArrayTransducerSetup Pulser;

		/// <summary>
		///     Gets or sets the setup for the receiver part of the transducer.
		/// </summary>
		public PhasedArrayTransducerSetup Receiver;

		/// <summary>
		///     Gets or sets the setup for the wedge.
		/// </summary>
		public PhasedArrayWedgeSetup Wedge;

		/// <summary>
		///     Gets or sets the setup for the dual part in a dual linear array probe.
		/// </summary>
		public PhasedArrayDualWedgeSetup DualWedge;

		/// <summary>
		///     Gets or sets the orientation of the probe in the probe configuration.
		/// </summary>
		public ProbeOrientation Orientation;

		#region Equality

		/// <summary>
		/// Sub-setups are compared with the static object.Equals. Two null parts count as equal,
		/// and one null part makes the setups unequal.
		/// </summary>
		public bool Equals(PhasedArrayProbeSetup other)
		{
			if (other == null)	return false;
			if (ReferenceEquals(this, other)) 	return true;

			// ProbeType, IsIntegratedWedge and Orientation must match exactly. Pulser, Receiver,
			// Wedge and DualWedge are passed to their own Equals overrides, which apply tolerances
			// to doubles.
			return ProbeType == other.ProbeType 
				   && IsIntegratedWedge == other.IsIntegratedWedge 
				   && Equals(Pulser, other.Pulser) 
				   && Equals(Receiver, other.Receiver) 
				   && Equals(Wedge, other.Wedge) 
				   && Equals(DualWedge, other.DualWedge)
				   && Orientation == other.Orientation;
		}

		public override bool Equals(object obj)
		{
			var other = obj as PhasedArrayProbeSetup;
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}

}
