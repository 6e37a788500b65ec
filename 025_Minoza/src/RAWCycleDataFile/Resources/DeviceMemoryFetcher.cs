using Microsoft.VisualBasic.Devices;

namespace Minoza.RAWCycleDataFile.Resources;

/// <summary>
/// Reads the physical memory the machine has free right now.
/// </summary>
public class DeviceMemoryFetcher : IDeviceMemoryFetcher
{
    private readonly ComputerInfo _computerInfo = new ComputerInfo();

    public long GetAvailableMemoryInBytes()
    {
        return (long)_computerInfo.AvailablePhysicalMemory;
    }
}
