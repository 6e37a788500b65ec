/*
 * Groups a probe's type, integrated-wedge flag, pulser and receiver transducers, single and dual
 * wedges, and orientation. Equals compares the enums and the flag exactly. Each nested setup goes
 * through the static object.Equals, so two nulls match, one null does not, and two instances defer
 * to that setup's own Equals.
 */
using System;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

/// <summary>
/// Phasers 3rd V1_0R31 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    /// <summary>
    /// class for defining the phased array probe setup
    /// </summary>
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        public PhasedArrayProbeType ProbeType;

        public bool IsIntegratedWedge = false;

        /// <summary>
        /// The four nested setups start null; a probe may leave any of them unset and still be
        /// compared.
        /// </summary>
        public PhasedArrayTransducerSetup Pulser = null;

        public PhasedArrayTransducerSetup Receiver = null;

        public PhasedArrayWedgeSetup Wedge = null;

        public PhasedArrayDualWedgeSetup DualWedge = null;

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

            // && stops at the first mismatch, so the nested setups are compared only once the type
            // and flag agree.
            return (ProbeType == other.ProbeType) &&
                   (IsIntegratedWedge == other.IsIntegratedWedge) &&
                   Equals(Pulser, other.Pulser) &&
                   Equals(Receiver, other.Receiver) &&
                   Equals(Wedge, other.Wedge) &&
                   Equals(DualWedge, other.DualWedge) &&
                   (Orientation == other.Orientation);
        }

        public override bool Equals(object obj)
        {
            var objectToCompare = obj as PhasedArrayProbeSetup;

            if (objectToCompare != null)
            {
                return Equals(objectToCompare);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
