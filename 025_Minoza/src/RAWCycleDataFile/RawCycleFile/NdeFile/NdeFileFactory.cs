using Minoza.DataComponent;
using Minoza.RAWCycleDataFile.Diagnostic;
using Minoza.RAWCycleDataFile.Resources;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    ///     Provides an instance of <see cref="NdeFile" />.
    ///     Chooses between <see cref="MemoryNdeFile" />, <see cref="TimedNdeFile" /> and <see cref="NdeFile" />
    ///     depending on <see cref="Statistics.IsMemoryInfoEnabled" /> and <see cref="Statistics.IsNdeFileEnabled" />.
    /// </summary>
    public static class NdeFileFactory
    {
        public static NdeFile Create(bool forceDisableCache)
        {
            // The memory-info variant is chosen only when NDE file statistics are off. When both
            // flags are set, the timed variant takes precedence.
            bool isNdeFileEnabled = Statistics.IsNdeFileEnabled;
            if (Statistics.IsMemoryInfoEnabled && !Statistics.IsNdeFileEnabled)
            {
                return new MemoryNdeFile(new DeviceMemoryFetcher(), forceDisableCache);
            }
            if (isNdeFileEnabled)
            {
                return new TimedNdeFile(new DeviceMemoryFetcher(), forceDisableCache);
            }
            return new NdeFile(new DeviceMemoryFetcher(), forceDisableCache);
        }
    }
}
