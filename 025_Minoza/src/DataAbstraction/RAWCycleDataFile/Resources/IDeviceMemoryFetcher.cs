namespace Minoza.DataAbstraction.RAWCycleDataFile.Resources
{
    public interface IDeviceMemoryFetcher
    {
        /// <summary>
        /// Manage to fetch the  available physical memory within the device memory.
        /// </summary>
        long GetAvailableMemoryInBytes();
    }
}
