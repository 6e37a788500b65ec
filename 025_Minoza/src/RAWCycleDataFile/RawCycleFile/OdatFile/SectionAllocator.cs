/*
 * Adapts an ExtensibleFile to ISectionAllocator. Header lookups, section creation and existence
 * checks go straight to the file. Each time it hands out a section reader or writer, it also picks
 * a cache size for it. That size starts from a default chosen by the section's GUID and is clipped
 * to the section's capacity. It is then kept between one system page and int.MaxValue and rounded
 * up to a whole number of pages.
 */
namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile
{
    using Minoza.DataComponent;
    using Minoza.Foundation.ExtensibleFile;
    using System;

    internal class SectionAllocator : ISectionAllocator
    {
        private readonly ExtensibleFile _file;

        public SectionAllocator(ExtensibleFile file)
        {
            _file = file;
        }

        public long AvailableCapacity
        {
            get { return _file.AvailableCapacity; }
        }

        public string Name
        {
            get { return _file.Path; }
        }

        public SectionHeader GetSectionHeader(Guid sectionGuid)
        {
            return _file.GetSectionHeader(sectionGuid);
        }

        /// <summary>
        /// The header is read back from the file after the section is added, so the caller gets the
        /// header the file recorded for that GUID.
        /// </summary>
        public SectionHeader AddSectionHeader(Guid sectionGuid, Minoza.Foundation.ExtensibleFile.Version dataVersion, long sectionCapacity)
        {
            _file.AddSection(sectionGuid, dataVersion, sectionCapacity);

            return _file.GetSectionHeader(sectionGuid);
        }

        public ISectionReader GetSectionReader(Guid sectionGuid)
        {
            var sectionHeader = _file.GetSectionHeader(sectionGuid);

            // Reader and writer size their cache the same way; only the final call to the file
            // differs, and the writer passes the caller's autoShrinkOnClose through.
            var defaultCachedSize = DefaultCachedSize(sectionGuid);

            var cachedSize = BestCacheSize(sectionHeader.SectionCapacity, defaultCachedSize);

            return _file.GetSectionReader(sectionGuid, cachedSize, true);
        }

        public ISectionWriter GetSectionWriter(Guid sectionGuid, bool autoShrinkOnClose)
        {
            var sectionHeader = _file.GetSectionHeader(sectionGuid);

            var defaultCachedSize = DefaultCachedSize(sectionGuid);

            var cachedSize = BestCacheSize(sectionHeader.SectionCapacity, defaultCachedSize);

            return _file.GetSectionWriter(sectionGuid, cachedSize, autoShrinkOnClose);
        }

        public bool SectionExists(Guid sectionGuid)
        {
            // Only this method checks IsOpened; on a closed file it throws EndOfStreamException
            // before asking the file anything.
            if (!_file.IsOpened) {
                throw new System.IO.EndOfStreamException("Extensible file is not opened");
            }

            return _file.SectionExists(sectionGuid);
        }

        /// <summary>
        /// Gives 10 MiB for the descriptor section, 64 KiB for the data section and 5 MiB for the
        /// position section. Any other GUID throws ArgumentException, so a reader or writer can be
        /// created only for these three sections.
        /// </summary>
        static long DefaultCachedSize(Guid sectionGuid)
        {
            if (sectionGuid == DataFileDefinition.DescriptorSection.Guid) {
                // used by Storage/AceToRawAdapter/4_Create_single_large_raw_cycle_file_ace_to_raw_bridge
                return 10L << 20;
            } else if (sectionGuid == DataFileDefinition.DataSection.Guid) {
                // any cycle request will open file with a memory map 
                return 1L << 16;
            } else if (sectionGuid == DataFileDefinition.PositionSection.Guid) {
                // Used by Analyze all cycles
                return 5L << 20;
            }

            throw new System.ArgumentException("Unknown section GUID");
        }

        /// <summary>
        /// Example with a 4096-byte page: a 1,000,000-byte section with a 5 MiB default keeps
        /// 1,000,000, which is above one page, and rounds up to 245 pages, or 1,003,520 bytes. A
        /// 100-byte section gets one page, 4096 bytes.
        /// </summary>
        static long BestCacheSize(long sectionSize, long requestedCacheSize)
        {
            return RoundUpToNearestMultiple(Math.Min(Math.Max(Math.Min(sectionSize, requestedCacheSize), Environment.SystemPageSize), (long)int.MaxValue), Environment.SystemPageSize);
        }

        static long RoundDownToNearestMultiple(long number, long multiple)
        {
            // ASSUMPTION: multiple > 0
            if (number < 0) {
                return ((number - multiple + 1) / multiple) * multiple;
            } else {
                return (number / multiple) * multiple;
            }
        }

        /// <summary>
        /// Rounds toward positive infinity. For non-negative numbers it adds multiple − 1 before
        /// the integer division, so 5000 with 4096 gives 8192. For negative numbers, C# division
        /// already truncates toward zero, so −5000 gives −4096.
        /// </summary>
        static long RoundUpToNearestMultiple(long number, long multiple)
        {
            // ASSUMPTION: multiple > 0
            if (number < 0) {
                return (number / multiple) * multiple;
            } else {
                return ((number + multiple - 1) / multiple) * multiple;
            }
        }
    }
}
