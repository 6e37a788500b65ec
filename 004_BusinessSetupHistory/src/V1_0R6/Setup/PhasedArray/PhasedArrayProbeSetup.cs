/*
 * Describes a phased-array probe: its type, integrated-wedge flag, pulser and receiver
 * transducers, single or dual wedge, and orientation. Its value equality covers all of them.
 */
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using BaseUtil.Net.Math;
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        public PhasedArrayProbeType ProbeType;
        
        public bool IsIntegratedWedge;

        public PhasedArrayTransducerSetup Pulser;

        public PhasedArrayTransducerSetup Receiver;

        public PhasedArrayWedgeSetup Wedge;

        /// <summary>
        /// Both Wedge and DualWedge are compared, so a probe with only one of them set matches only
        /// a probe with the same one set.
        /// </summary>
        public PhasedArrayDualWedgeSetup DualWedge;
     
        public ProbeOrientation Orientation;

        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The enum and flag fields compare first and exactly. The four parts go through
            // Object.Equals: both null matches, one null fails, and two set parts use their type's
            // Equals override.
            return ProbeType == other.ProbeType
                && IsIntegratedWedge == other.IsIntegratedWedge
                && Object.Equals(Pulser, other.Pulser)
                && Object.Equals(Receiver, other.Receiver)
                && Object.Equals(Wedge, other.Wedge)
                && Object.Equals(DualWedge, other.DualWedge)
                && Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayProbeSetup;

            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }       

    }
}
