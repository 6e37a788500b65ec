using System;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
{
	/// <summary>
	/// The setup of a PAUT probe
	/// </summary>
	public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
	{
		/// <summary>
		/// The type of the probe
		/// </summary>
		public PhasedArrayProbeType ProbeType;

		/// <summary>
		/// boolean to identify an integrated wedge
		/// </summary>
		public bool IsIntegratedWedge;

		/// <summary>
		/// The pulser
		/// </summary>
		public PhasedArrayTransducerSetup Pulser;

		/// <summary>
		/// the receiver
		/// </summary>
		public PhasedArrayTransducerSetup Receiver;

		/// <summary>
		/// The wedge
		/// </summary>
		public PhasedArrayWedgeSetup Wedge;

		/// <summary>
		/// The dual wedge
		/// </summary>
		public PhasedArrayDualWedgeSetup DualWedge;

		/// <summary>
		/// Orientation of the probe
		/// </summary>
		public ProbeOrientation Orientation;

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		public bool Equals( PhasedArrayProbeSetup other )
		{
			if( other == null )
			{
				return false; // Only the same type is equal => No need to test further
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; // same reference is the same object => No need to test further
			}

			// Nested parts compare through the static object.Equals, so a missing Wedge or
			// DualWedge matches only a missing one on the other side. The single wedge and the
			// dual wedge both take part, whichever the probe uses.
			return ProbeType   == other.ProbeType &&
			       IsIntegratedWedge == other.IsIntegratedWedge &&
			       Equals( Pulser, other.Pulser ) &&
			       Equals( Receiver, other.Receiver ) &&
			       Equals( Wedge, other.Wedge ) &&
			       Equals( DualWedge, other.DualWedge ) &&
			       Orientation == other.Orientation;
		}

		public override bool Equals( object obj )
		{
			PhasedArrayProbeSetup otherInMemory = obj as PhasedArrayProbeSetup;
			return otherInMemory != null && Equals( otherInMemory );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
