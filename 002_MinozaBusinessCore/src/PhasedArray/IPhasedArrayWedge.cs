/*
 * Common phased-array wedge with part type and diameter, offsets, and contact and dual flags.
 */
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedge : IWedge
    {
        WedgePartType WedgePart { get; set; }
        double PartDiameter { get; set; }
        IPhasedArrayWedgeOffset Offset { get; }
        bool IsContact { get; }
        bool IsDual { get; }
    }
}
