namespace BusinessSetupHistory.V1_0R10.Setup.PhasedArray
{
    using System;

    using Enums;

    /// <summary>
    /// One phased-array probe: its pulser and receiver transducers, wedge or dual wedge, and
    /// orientation. Two setups are equal only when every field matches.
    /// </summary>
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        /// <summary>
        /// The type of the probe (emitter , receiver or both).
        /// </summary>
        public PhasedArrayProbeType ProbeType;

        /// <summary>
        /// Integrated wedge between the probe and the test object.
        /// </summary>
        public bool IsIntegratedWedge;

        /// <summary>
        /// The pulser setup.
        /// </summary>
        public PhasedArrayTransducerSetup Pulser;

        /// <summary>
        /// The receiver setup.
        /// </summary>
        public PhasedArrayTransducerSetup Receiver;

        /// <summary>
        /// Wedge between the ultrasonic probe and the test object.
        /// </summary>
        public PhasedArrayWedgeSetup Wedge;

        /// <summary>
        /// Dual wedge between the ultrasonic probe and the test object.
        /// </summary>
        public PhasedArrayDualWedgeSetup DualWedge;

        /// <summary>
        /// The probe orientation version.
        /// </summary>
        public ProbeOrientation Orientation;

        /// <summary>
        /// Pulser, Receiver, Wedge and DualWedge may be null. The static Equals treats two nulls as
        /// equal and one null as unequal. Otherwise it calls the member's own Equals.
        /// </summary>
        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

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
            return Equals(obj as PhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
