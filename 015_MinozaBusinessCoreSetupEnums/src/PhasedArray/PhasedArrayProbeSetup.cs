using System;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
    /// <summary>
    /// Saved phased array probe with a pulser, a receiver, and a single or dual wedge.
    /// </summary>
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        /// <summary>
        /// Gets or sets the type of the phased array probe.
        /// </summary>
        public PhasedArrayProbeType ProbeType;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is integrated wedge.
        /// </summary>
        public bool IsIntegratedWedge;

        /// <summary>
        /// Gets or sets the pulser.
        /// </summary>
        /// <value>
        /// The pulser.
        /// </value>
        public PhasedArrayTransducerSetup Pulser;

        /// <summary>
        /// Gets or sets the receiver.
        /// </summary>
        /// <value>
        /// The receiver.
        /// </value>
        public PhasedArrayTransducerSetup Receiver;

        /// <summary>
        /// Gets or sets the wedge.
        /// </summary>
        /// <value>
        /// The wedge.
        /// </value>
        public PhasedArrayWedgeSetup Wedge;

        /// <summary>
        /// Gets or sets the dual wedge.
        /// </summary>
        public PhasedArrayDualWedgeSetup DualWedge;

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        /// <value>
        /// The orientation of the probe.
        /// </value>
        public ProbeOrientation Orientation;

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

            // Wedge and DualWedge are both compared, whichever one the probe uses. Static Equals
            // makes null match only null, so an unused wedge must be null on both sides or equal.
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
            PhasedArrayProbeSetup value = obj as PhasedArrayProbeSetup;

            return value != null && this.Equals(value);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
