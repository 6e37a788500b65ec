/*
 * Declares a source for the amount of available memory, in bytes.
 */
using Microsoft.VisualBasic.Devices;

namespace Minoza.RAWCycleDataFile.Resources;

public interface IDeviceMemoryFetcher
{
    long GetAvailableMemoryInBytes();
}
