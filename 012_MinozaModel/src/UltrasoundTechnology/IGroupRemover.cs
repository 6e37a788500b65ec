/*
 * Checks whether groups are attached to a probe assembly, and removes them.
 */
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology
{
    internal interface IGroupRemover
    {
        bool AreGroupAttachedToProbe(IProbeAssembly probeAssembly);

        void RemoveAttachedGroups(IProbeAssembly probeAssembly);
    }
}
