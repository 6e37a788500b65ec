using System;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
{
    /// <summary>
    /// Probe configuration. Pulser, Receiver, Wedge and DualWedge are compared through the static
    /// Equals. Both sides null counts as equal, so a part used by neither probe can stay unset.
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
        /// Checks whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object</param>
        /// <returns>true if the specified object is equal to the current object;
        /// otherwise false</returns>
        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                ProbeType == other.ProbeType &&
                IsIntegratedWedge == other.IsIntegratedWedge &&
                Equals(Pulser, other.Pulser) &&
                Equals(Receiver, other.Receiver) &&
                Equals(Wedge, other.Wedge) &&
                Equals(DualWedge, other.DualWedge) &&
                Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            // The as-cast yields null for null or for another type, so false is returned without
            // calling the typed overload.
            PhasedArrayProbeSetup castOther = obj as PhasedArrayProbeSetup;
            return castOther != null && Equals(castOther);
        }

        public override int GetHashCode()
        { return base.GetHashCode(); }
    }
}
