/*
 * Specializes the pitch-catch assembly so that both pulser and receiver are phased array probes.
 */
using Minoza.BusinessCore.Mechanical;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayPitchCatchProbeAssembly : IPitchCatchProbeAssembly
    {
        IPhasedArrayProbe PulserProbe { get; }
        IPhasedArrayProbe ReceiverProbe { get; }
    }
}
