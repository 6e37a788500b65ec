/*
 * Describes a phased-array probe by its type, integrated-wedge flag, pulser and receiver
 * transducers, single and dual wedge, and orientation. Probes are compared by value, and the
 * nested parts are passed to their own Equals.
 */
using System;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        #region Methods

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

            // The nested objects go through the static object.Equals, so each may be null as long
            // as the other side is null too; for example, a probe without a dual wedge matches
            // only another probe without one.
            return ProbeType == other.ProbeType && IsIntegratedWedge == other.IsIntegratedWedge
                && Equals(Pulser, other.Pulser) && Equals(Receiver, other.Receiver)
                && Equals(Wedge, other.Wedge) && Equals(DualWedge, other.DualWedge)
                && Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            // Null and other types fail the type test and return false before the cast.
            return obj is PhasedArrayProbeSetup && this.Equals(obj as PhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public PhasedArrayProbeType ProbeType;
        public bool IsIntegratedWedge;
        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public ProbeOrientation Orientation;
    #endregion
    }
}
