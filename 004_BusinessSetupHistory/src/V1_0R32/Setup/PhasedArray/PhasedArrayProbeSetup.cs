/*
 * Bundles a probe's type, integrated-wedge flag, pulser and receiver transducers, single and dual
 * wedge, and orientation, with equality that descends into each part. The nested transducer and
 * wedge setups are compared by their own Equals through static object.Equals. Any of them may
 * therefore be null, provided the other side is null too.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        #region Properties

        public PhasedArrayProbeType ProbeType;
        public bool IsIntegratedWedge;
        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public ProbeOrientation Orientation;

        #endregion

        #region Public functions

        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            { return true; }

            // Wedge and DualWedge are both compared whatever IsIntegratedWedge holds. ProbeType
            // and Orientation use == directly.
            return ProbeType == other.ProbeType && IsIntegratedWedge == other.IsIntegratedWedge &&
                   Equals(Pulser, other.Pulser) && Equals(Receiver, other.Receiver) &&
                   Equals(Wedge, other.Wedge) && Equals(DualWedge, other.DualWedge) &&
                   Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            PhasedArrayProbeSetup probe = obj as PhasedArrayProbeSetup;
            return probe != null && Equals(probe);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}
