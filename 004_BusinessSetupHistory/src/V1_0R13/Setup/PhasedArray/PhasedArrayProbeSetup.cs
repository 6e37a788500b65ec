using System;

using BusinessSetupHistory.V1_0R13.Setup.Enums;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Represents the Setup of a phased array probe.
    /// </summary>
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        /// <summary>
        /// The Probe type.
        /// </summary>
        public PhasedArrayProbeType ProbeType;

        /// <summary>
        /// Gets or sets a value indicating whether there is an integreated wedge.
        /// </summary>
        public bool IsIntegratedWedge;

        /// <summary>
        /// The pulser.
        /// </summary>
        public PhasedArrayTransducerSetup Pulser;

        /// <summary>
        /// The receiver.
        /// </summary>
        public PhasedArrayTransducerSetup Receiver;

        /// <summary>
        /// The wedge.
        /// </summary>
        public PhasedArrayWedgeSetup Wedge;

        /// <summary>
        /// The dual wedge.
        /// </summary>
        public PhasedArrayDualWedgeSetup DualWedge;

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        public ProbeOrientation Orientation;

        /// <summary>
        /// Wedge and DualWedge are both compared, whatever ProbeType or IsIntegratedWedge hold.
        /// Each sub-part goes through static object.Equals, so two nulls are equal and a single
        /// null is a difference.
        /// </summary>
        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ProbeType, IsIntegratedWedge and Orientation must match exactly.
            return ProbeType == other.ProbeType &&
                IsIntegratedWedge == other.IsIntegratedWedge &&
                Equals(Pulser, other.Pulser) &&
                Equals(Receiver, other.Receiver) &&
                Equals(Wedge, other.Wedge) &&
                Equals(DualWedge, other.DualWedge) &&
                Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayProbeSetup otherPhasedArrayProbeSetup && Equals(otherPhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
