using System;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    /// <summary>
    /// Phased array probes types
    /// </summary>
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        /// <summary>
        /// Probe standard model type: Linear, Crown or other
        /// </summary>
        public PhasedArrayProbeType ProbeType;

        /// <summary>
        /// Probe with ascan in the wedge
        /// </summary>
        public bool IsIntegratedWedge;

        /// <summary>
        /// Pulser and Receiver are compared separately and null-safely, so a null pulser equals
        /// only a null pulser.
        /// </summary>
        public PhasedArrayTransducerSetup Pulser;

        public PhasedArrayTransducerSetup Receiver;

        /// <summary>
        /// Wedge and DualWedge are both compared, and either may be null.
        /// </summary>
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;

        /// <summary>
        /// Specific setting for small diameter pipes and bars.
        /// </summary>
        public ProbeOrientation Orientation;

        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ProbeType, the integrated wedge flag and Orientation must match exactly.
            return ProbeType == other.ProbeType
                && IsIntegratedWedge == other.IsIntegratedWedge
                && Equals(Pulser, other.Pulser)
                && Equals(Receiver, other.Receiver)
                && Equals(Wedge, other.Wedge)
                && Equals(DualWedge, other.DualWedge)
                && Orientation == other.Orientation;
        }

        public override bool Equals(object obj) => Equals(obj as PhasedArrayProbeSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
