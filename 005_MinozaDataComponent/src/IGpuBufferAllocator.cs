/*
 * Pool of GPU buffers acquired under an owner name and released back, reporting maximum, available
 * and used counts and the current owners.
 */
using Minoza.DataComponent.GpuBuffer;
using System.Collections.Generic;

namespace Minoza.DataComponent
{
    public interface IGpuBufferAllocator
    {
        int MaxCount { get; }
        int AvailableCount { get; }
        int UsedCount { get; }
        int CycleMaxCountInBunch { get; }

        IGpuBufferData Acquire(string owner);

        void Release(IGpuBufferData tfmBuffer);

        List<string> CurrentBuffersOwners();
    }
}
