/*
 * Shared by both probe builders: Reset, Initialize from an existing probe, and BuildResult.
 */
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayBaseProbeBuilder
    {
        void Reset();
        void Initialize(IPhasedArrayProbe probe, bool isEditable = false);
        PhasedArrayProbe BuildResult();
    }
}
