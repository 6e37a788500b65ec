/*
 * Groups a phased-array probe's type, integrated-wedge flag, pulser and receiver transducers,
 * single and dual wedges, and orientation. It compares two probes on all of them.
 */
using System;
using BusinessSetupHistory.V1_0R8.Setup.Enums;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.PhasedArray;

[XmlImplementsMultiInheritance]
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
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // The two-argument Equals here is the static object.Equals, so any of the four references
        // may be null. Two nulls match, one null gives false, and otherwise the member's own
        // Equals decides.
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
        return Equals(obj as PhasedArrayProbeSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
