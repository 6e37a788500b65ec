/*
 * Copies each cache decision and cache size set on the NDE file into the diagnostic statistics,
 * when a statistics instance exists. Reads are served by the base file unchanged.
 */
using Minoza.RAWCycleDataFile.Resources;

namespace Minoza.RAWCycleDataFile.Diagnostic
{
    /// <summary>
    /// An NdeFile that reports its cache decision and sizes to the memory statistics.
    /// </summary>
    public class MemoryNdeFile : RawCycleFile.NdeFile.NdeFile
    {
        public MemoryNdeFile(IDeviceMemoryFetcher deviceMemoryFetcher, bool forceDisableCache) : base(deviceMemoryFetcher, forceDisableCache)
        {
        }

        public override bool UseCache
        {
            get => base.UseCache;
            // The base is set first, so the file's own cache state always changes. When
            // Statistics.Instance is null, only the copy into the statistics is skipped. The
            // setter is internal, so only this assembly can switch the cache.
            internal set
            {
                base.UseCache = value;
                if (Statistics.Instance != null)
                    Statistics.Instance.UseCache = value;
            }
        }

        public override long AvailableCacheMemory
        {
            get => base.AvailableCacheMemory;
            set
            {
                base.AvailableCacheMemory = value;
                if (Statistics.Instance != null)
                    Statistics.Instance.AvailableCacheMemory = value;
            }
        }

        public override long TotalCacheSize
        {
            get => base.TotalCacheSize;
            set
            {
                base.TotalCacheSize = value;
                if (Statistics.Instance != null)
                    Statistics.Instance.TotalCacheSize = value;
            }
        }
    }
}
