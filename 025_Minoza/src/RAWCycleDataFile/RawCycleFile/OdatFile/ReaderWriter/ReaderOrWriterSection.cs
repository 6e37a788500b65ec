/*
 * Opens one file section for either reading or writing, creating the section when writing and it
 * does not exist yet. It holds the section header, the reader/writer and a typed custom header,
 * and tracks the furthest position written. In write mode Reader is set to the same object as
 * Writer, so cursor moves go through the writer. MoveCursorTo keeps the cursor between the end of
 * the custom header and the section capacity, with offset 0 allowed for rewriting the header.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Minoza.DataComponent;
using Minoza.Foundation.ExtensibleFile;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter
{
    internal class ReaderOrWriterSection<CustomHeaderType> : IDisposable where CustomHeaderType : new()
    {
        /// <summary>
        /// Byte size of the custom header struct, used as the offset where data starts in the
        /// section.
        /// </summary>
        public static readonly int CustomHeaderStaticSizeOf = Unsafe.SizeOf<CustomHeaderType>();
		private readonly bool _sectionWasCreated;
		private readonly bool _isReadonly;

		public bool SectionWasCreated => _sectionWasCreated;
        public bool IsReadOnly => _isReadonly;

        public SectionHeader Header = null;
        public ISectionReader Reader = null;
        public ISectionWriter Writer = null;
        public CustomHeaderType CustomHeader;
        public long MaxPositionReached;
        public long WrittenCount;

        public long MaxCountPossible;
        public long CountToKeep;

        public ReaderOrWriterSection(ISectionAllocator allocator, Guid guid, Version version, StreamAllocator.SectionParameters parameters, string humainSectionName, bool isReadonly)
        {
            CustomHeader = new CustomHeaderType();
            _isReadonly = isReadonly;

            CountToKeep = parameters.RequestedSizeInBytes;

            // An existing section is always opened rather than recreated, in both modes; a missing
            // section is an error only when read-only.
            if (_isReadonly || allocator.SectionExists(guid))
            {
                if (!allocator.SectionExists(guid))
                    throw new EndOfStreamException($"Section {humainSectionName} not found in file. File may be empty, invalid or file is not of type Historical.");

				ReadSection(allocator, guid, version, parameters);
	            _sectionWasCreated = false;
            }
            else if (allocator.SectionExists(guid))
            {
                ReadSection(allocator, guid, version, parameters);
	            _sectionWasCreated = false;
            }
            else
            {
                CreateSection(allocator, guid, version, parameters);
                _sectionWasCreated = true;
            }

            // The assignment compiles because ISectionWriter is assignable to ISectionReader,
            // which gives write mode a single cursor.
            if (!_isReadonly)
                Reader = Writer;
        }

        /// <summary>
        /// Seeks only when the position differs, rejecting offsets beyond the section capacity and
        /// offsets inside the custom header, while 0 is still allowed. With a 32-byte header, 0 and
        /// 32 pass and 10 throws. In write mode the maximum position is updated even when no seek
        /// happens.
        /// </summary>
        public virtual void MoveCursorTo(long positionInBytes)
        {
            if (Reader.Position != positionInBytes)
            {
	            if (positionInBytes > Header.SectionCapacity) { throw new ArgumentException($"Not enough space allocated in section Cycle Data"); }
                if (positionInBytes != 0 && positionInBytes < CustomHeaderStaticSizeOf) { throw new InvalidOperationException("Could not write before the start of data"); }

                Reader.Seek(positionInBytes, SeekOrigin.Begin);
            }

            if (!_isReadonly)
	            UpdateMaxPosition();
        }

        public virtual void Dispose()
        {
            Reader?.Dispose();
            Writer?.Dispose();

            Reader = null;
            Header = null;
        }

        /// <summary>
        /// With MoveAfterCustomHeader the cursor lands at the first data byte.
        /// </summary>
        public void Clear(ClearPositionBehaviorEnum behavior)
        {
            Writer?.Clear();
            MaxPositionReached = 0;
            if (behavior == ClearPositionBehaviorEnum.MoveAfterCustomHeader)
                MoveCursorTo(CustomHeaderStaticSizeOf);
        }

        /// <summary>
        /// Uses Writer, so it only applies in write mode.
        /// </summary>
        public void UpdateMaxPosition()
        {
	        MaxPositionReached = Math.Max(MaxPositionReached, Writer.Position);
        }

        private void CreateSection(ISectionAllocator allocator, Guid guid, Version version, StreamAllocator.SectionParameters parameters)
        {
            // The new section's capacity is the requested size in bytes.
            Header = allocator.AddSectionHeader(guid, version, parameters.RequestedSizeInBytes);
            Writer = allocator.GetSectionWriter(guid, parameters.AutoShrink);
        }

        private void ReadSection(ISectionAllocator allocator, Guid guid, Version version, StreamAllocator.SectionParameters parameters)
        {
            Header = allocator.GetSectionHeader(guid);
            if (_isReadonly)
            {
                Reader = allocator.GetSectionReader(guid);
            }
            else
            {
                Writer = allocator.GetSectionWriter(guid, parameters.AutoShrink);
            }

            // The version is checked after the reader or writer has been obtained, so a mismatch
            // throws with it already open.
            if (!FileVersion.CurrentVersion.Equals(Header.Version))
                throw new ArgumentException("Unknown format version");
        }
    }
}
