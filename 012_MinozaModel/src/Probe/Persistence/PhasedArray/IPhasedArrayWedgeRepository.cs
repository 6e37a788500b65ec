using Minoza.BusinessCore.PhasedArray;

namespace Minoza.Model.Probe.Persistence.PhasedArray
{
    /// <summary>
    /// Phased-array wedge repository.
    /// </summary>
    public interface IPhasedArrayWedgeRepository : IProbeSource<PhasedArrayProbe>
    {
    }
}
