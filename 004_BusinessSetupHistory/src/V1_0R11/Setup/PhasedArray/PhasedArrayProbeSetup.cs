// GENERATED, DO NOT EDIT!

using System;
using BusinessSetupHistory.V1_0R11.Setup.Enums;


namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// The Probe current setup.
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

		public bool Equals(PhasedArrayProbeSetup other)
		{
      if ( other == null )
			{
				return false;
			}

			// if they are the same reference
			if (ReferenceEquals(this, other))
			{
				return true;
			}

      return (
	      (ProbeType == other.ProbeType)
	      && (IsIntegratedWedge == other.IsIntegratedWedge)
	      && object.Equals(Pulser, other.Pulser)
	      && object.Equals(Receiver, other.Receiver)
	      && object.Equals(Wedge, other.Wedge)
	      && object.Equals(DualWedge, other.DualWedge)
	      && (Orientation == other.Orientation));
		}


		public override bool Equals(object obj)
		{
			return Equals(obj as PhasedArrayProbeSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

	}
}
