/*
 * Holds a gate id list. ReplaceGateIds sets the list, and both getters take the caller's list by
 * ref. TryGetGateIdsIfChanged also returns a bool tied to whether the list changed.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Pipeline
{
    public interface IThreadSafeGateWindowList
    {
        void ReplaceGateIds(IReadOnlyList<ushort> gateIds);
        bool TryGetGateIdsIfChanged(ref List<ushort> gateIds);
        void GetGateIds(ref List<ushort> gateIds);
    }
}
