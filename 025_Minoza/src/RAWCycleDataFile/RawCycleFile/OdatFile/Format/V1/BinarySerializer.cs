/*
 * Lays out the V1 binary form of raw cycle data inside file sections. It provides size arithmetic
 * that converts available bytes into item counts and back, writes and reads custom headers with
 * version checks, and serializes positions, descriptors and per-cycle payloads. The shared static
 * DataToSave mask decides which parts of each cycle are written or read, and it is stamped into
 * the data and descriptor headers. DeserializeDescriptors replaces that mask with the one stored
 * in the file, so reading descriptors before the data header makes the later mask comparison in
 * ReadDataCustomHeader match the file. Each serialize/deserialize pair must visit the same fields
 * in the same order, guarded by the same flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.Foundation.ExtensibleFile;
using Minoza.RAWCycleDataFile.Extension;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using RawCycleData = Minoza.DataLayerToolbox.RAWCycleData.File.RawCycleDataImpl;
using BaseUtil.Net.MemoryZone;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1
{
    internal class BinarySerializer
    {
        /// <summary>
        /// Each member is one bit of the ulong mask stored in the data and descriptor headers, so
        /// changing a bit value changes how existing files are interpreted.
        /// </summary>
        [Flags]
        public enum DataTypeToSave : ulong
        {
            Encoders = 1u << 0,
            DigitalInput = 1u << 1,
            ContextCycleInfo = 1u << 2,
            AscanData16 = 1u << 3,
            AscanDataNormalized = 1u << 4,
            CscanData = 1u << 5,
            TfmData = 1u << 6,
            CscanValue = 1u << 7
        }

	    /// <summary>
	    /// Bits 0, 1, 3, 5 and 6 are set (mask value 1+2+8+32+64 = 107), which leaves out
	    /// ContextCycleInfo, AscanDataNormalized and CscanValue.
	    /// </summary>
	    internal static readonly Flags<DataTypeToSave> DefaultDataToSave;
	    /// <summary>
	    /// Process-wide and mutable, so it affects every reader and writer using this class,
	    /// including the overwrite made by DeserializeDescriptors.
	    /// </summary>
	    internal static Flags<DataTypeToSave> DataToSave { get; set; }

	    static BinarySerializer()
	    {
            DefaultDataToSave = new Flags<DataTypeToSave>(0);
            DefaultDataToSave.Set(DataTypeToSave.Encoders)
                .Set(DataTypeToSave.DigitalInput)
                .Set(DataTypeToSave.AscanData16)
                .Set(DataTypeToSave.CscanData)
                .Set(DataTypeToSave.TfmData);
			DataToSave = DefaultDataToSave;
        }

        /// <summary>
        /// Subtracts the position section header size from the available bytes and divides by the
        /// per-position size. The arithmetic is done in double so the multiplication cannot
        /// overflow a long, then truncated toward zero and clamped to long.MaxValue. For example,
        /// header size H plus 100 bytes with 12-byte positions gives 8. If the space is smaller
        /// than the header, the result is zero or negative instead of an exception.
        /// </summary>
        internal static long PositionQuantity(long availableSpaceInBytes, CachedValues.DataStreamSizeInfo sizeInfo)
        {
	        if (sizeInfo == null) { return 0; }
	        // A zero per-item size returns 0 before the division, which avoids dividing by zero.
	        if (sizeInfo.PositionsTotalSizeInBytesOnFile == 0) { return 0; }

            double positionCount = ((double)availableSpaceInBytes - PositionSectionCustomHeader.StaticSizeOf) / sizeInfo.PositionsTotalSizeInBytesOnFile;
            return positionCount <= long.MaxValue ? (long)(positionCount) : long.MaxValue;
        }

        /// <summary>
        /// Same calculation as PositionQuantity, but using the descriptor section header and the
        /// per-descriptor size.
        /// </summary>
        internal static long DescriptorQuantity(long availableSpaceInBytes, CachedValues.DataStreamSizeInfo sizeInfo)
        {
            if (sizeInfo == null) { return 0; }
            if (sizeInfo.DescriptorTotalSizeInBytesOnFile == 0) { return 0; }

            double count = ((double)availableSpaceInBytes - DescriptorSectionCustomHeader.StaticSizeOf) / sizeInfo.DescriptorTotalSizeInBytesOnFile;
            return count <= long.MaxValue ? (long)count : long.MaxValue;
        }

        /// <summary>
        /// Inverse of DescriptorQuantity: header size plus count times descriptor size, computed in
        /// double so an oversized request is detected and throws instead of wrapping around.
        /// </summary>
        internal static long DescriptorSpaceNeeded(long descriptorQuantity, CachedValues.DataStreamSizeInfo sizeInfo)
        {
            if (sizeInfo == null) { return 0; }
                        
            double sizeInByes = DescriptorSectionCustomHeader.StaticSizeOf + (double)descriptorQuantity * sizeInfo.DescriptorTotalSizeInBytesOnFile;
            if (sizeInByes > long.MaxValue) { throw new InvalidOperationException($"Space needed is bigger than long.MaxValue bytes ({long.MaxValue})"); }

            return (long)sizeInByes;
        }

        /// <summary>
        /// Both a null size and a zero size return 0. The data section header is subtracted only
        /// when useNde is false, because with NDE that header is not counted in the space. For
        /// example, 10000 bytes, useNde true and 300 bytes per cycle gives 33.
        /// </summary>
        internal static long RawCycleQuantity(long availableSpaceInBytes, uint? totalSizeInBytesOnFile, bool useNde)
        {
            if (totalSizeInBytesOnFile == 0 || totalSizeInBytesOnFile == null) { return 0; }

            double remainingSpace = availableSpaceInBytes;
            if (!useNde) { remainingSpace -= DataSectionCustomHeader.StaticSizeOf; }
            double count = remainingSpace / totalSizeInBytesOnFile.Value;

            return count <= long.MaxValue ? (long)count : long.MaxValue;
        }

        /// <summary>
        /// Inverse of RawCycleQuantity: count times cycle size, plus the data section header only
        /// when useNde is false; throws when the total exceeds long.MaxValue.
        /// </summary>
        internal static long RawCycleSpaceNeeded(long rawCycleQuantity, CachedValues.RawCycleSizeInfo sizeInfo, bool useNde)
        {
            if (sizeInfo == null) { return 0; }
            
            double sizeInBytes = (double)rawCycleQuantity * sizeInfo.TotalSizeInBytesOnFile;
            if (!useNde) { sizeInBytes += DataSectionCustomHeader.StaticSizeOf; }

            if (sizeInBytes > long.MaxValue) { throw new InvalidOperationException($"Space needed is bigger than long.MaxValue bytes ({long.MaxValue})"); }

            return (long)sizeInBytes;
        }

        // DataSection
        internal static void WriteDataCustomHeader(ISectionWriter section, ref DataSectionCustomHeader dataSectionCustomHeader)
        {
            RequireNotNull(section);

            // The current mask is stamped into the header so that ReadDataCustomHeader can later
            // reject data written with a different subset.
            dataSectionCustomHeader.DataSavedMask = (ulong)DataToSave;
            dataSectionCustomHeader.Version = FileVersion.CurrentVersion;
            section.Write(ref dataSectionCustomHeader);
        }

        internal static void ReadDataCustomHeader(ISectionReader section, ref DataSectionCustomHeader dataSectionCustomHeader)
        {
            RequireNotNull(section);

            section.Read(ref dataSectionCustomHeader);
            // The version is checked before the mask, so a file in another format fails with a
            // version error rather than a mask mismatch.
            RequireCurrentVersion(dataSectionCustomHeader.Version);

            // The stored mask must equal the current DataToSave, otherwise later cycle reads would
            // expect a different field layout.
            if (new Flags<DataTypeToSave>(dataSectionCustomHeader.DataSavedMask) != DataToSave) { Exceptions.ThrowDescriptorAndDataDoesntMatch("Data subset saved are different"); }
        }

        // PositionSection
        internal static void WritePositionCustomHeader(ISectionWriter section, ref PositionSectionCustomHeader positionSectionCustomHeader)
        {
            RequireNotNull(section);

            //Manage the sum of versions mess up
            positionSectionCustomHeader.Version.Version = FileVersion.CurrentVersion.Version;

            // Only the inner Version field is overwritten above; the rest of the version value,
            // Count and Dimenstions are written exactly as the caller supplied them.
            section.Write(ref positionSectionCustomHeader);
        }

        internal static void ReadPositionCustomHeader(ISectionReader section, ref PositionSectionCustomHeader positionSectionCustomHeader)
        {
            RequireNotNull(section);

            section.Read(ref positionSectionCustomHeader);

            RequireCurrentVersion(positionSectionCustomHeader.Version);

            // A non-empty list with zero axes is rejected because each position is stored as
            // Dimenstions indexes followed by its id.
            if (positionSectionCustomHeader.Count != 0 && positionSectionCustomHeader.Dimenstions == 0)
            { throw new ArgumentException($"Invalid file: Position count = {positionSectionCustomHeader.Count}, but there is no axis defined: (dimenstions = {positionSectionCustomHeader.Dimenstions})"); }
        }

        /// <summary>
        /// Writes positions in dictionary order, each as its indexes (4 bytes each) followed by the
        /// 8-byte acquisition id. A 2-axis position therefore takes 2*4+8 = 16 bytes. Count and
        /// dimension are not written here; the reader takes them from the position custom header.
        /// </summary>
        internal static void SerializePositions(ISectionWriter section, OrderedDictionary<Position, long> positions)
        {
            RequireNotNull(section);
            RequireNotNull(positions);

            var positionList = positions.Keys.ToList();

            // The first key's dimension is the reference for all the others; an empty dictionary
            // uses PositionDimension.Empty and writes nothing.
            var dimensions = positionList.Count == 0 ? PositionDimension.Empty : positionList[0].Dimension;
            foreach (var position in positionList) 
            {
                if (position.Dimension != dimensions) { Exceptions.ThrowUnexpected("All position should have the same dimensions"); }

                // Indexes are narrowed to uint to match the ReadUnsignedInt calls in
                // DeserializePositions.
                foreach (var index in position.Index) { section.Write((uint)index); }

                long acqId = positions[position];
                section.Write(acqId);
            }
        }


        /// <summary>
        /// Clears the target dictionary, then reads customHeader.Count entries, each made of
        /// Dimenstions uint indexes and a long id. This mirrors SerializePositions. Every rebuilt
        /// position is tagged as PositionIndex units.
        /// </summary>
        internal static void DeserializePositions(SectionHeader header, ISectionReader section, PositionSectionCustomHeader customHeader, OrderedDictionary<Position, long> positions)
        {
            RequireNotNull(header);
            RequireNotNull(section);
            RequireNotNull(positions);

            RequireCurrentVersion(header.Version);

            positions.Clear();
            for(int i=0; i < customHeader.Count; ++i)
            {
                var indexes = new List<long>();
                for (ulong j = 0; j < customHeader.Dimenstions; ++j)
                {
                    uint value = section.ReadUnsignedInt();
                    indexes.Add(value);
                }
                var position = new Position(indexes, PositionUnitType.PositionIndex);
                long acqId = section.ReadLong();
                positions.Add(position, acqId);
            }            
        }


        // DescriptorSection

        internal static void SerializeDescriptors(ISectionWriter section, ICollection<CachedValues.DataStreamSizeInfo> data)
        {
            RequireNotNull(section);
            RequireNotNull(data);

            // The section starts with one descriptor header carrying the count and current mask,
            // with CRC left at 0, followed by each descriptor's own serialization.
            var mainHeader = DescriptorSectionCustomHeader.Default;
            mainHeader.CRC = 0;
            mainHeader.Version = FileVersion.CurrentVersion;
            mainHeader.Count = (uint)data.Count;
            mainHeader.DataSavedMask = (ulong)DataToSave;
            section.Write(ref mainHeader);

            var descriptorHeader = InterDescriptorCustomHeader.Default;
            descriptorHeader.CRC = 0;
            // The same inter-descriptor header is passed by ref to every descriptor, so any change
            // made by one Serialize call carries over to the next.
            foreach (var d in data) { d.Serialize(section, ref descriptorHeader); }
        }

        /// <summary>
        /// Checks both the section version and the custom header version, then reads Count
        /// descriptors into data keyed by their stopping acquisition id. Existing entries are
        /// cleared first.
        /// </summary>
        internal static void DeserializeDescriptors(SectionHeader header, ISectionReader section, DescriptorMemoryAllocator allocator, ref DescriptorSectionCustomHeader descriptorSectionCustomHeader, OrderedDictionary<uint, CachedValues.DataStreamSizeInfo> data)
        {
            RequireNotNull(header);
            RequireNotNull(section);
            RequireNotNull(data);

            RequireCurrentVersion(header.Version);

            data.Clear();

            section.Read(ref descriptorSectionCustomHeader);

            RequireCurrentVersion(descriptorSectionCustomHeader.Version);

            // Side effect: from this point every cycle read and data header check uses the mask
            // found in the file, not the one configured before.
            DataToSave = new Flags<DataTypeToSave>(descriptorSectionCustomHeader.DataSavedMask);

            var descriptorHeader = InterDescriptorCustomHeader.Default;
            for (int i = 0; i < descriptorSectionCustomHeader.Count; ++i)
            {
                var sizeInfo = new CachedValues.DataStreamSizeInfo();
                sizeInfo.Deserialize(section, allocator, ref descriptorHeader);
                data.Add(sizeInfo.Descriptor.ConfigId.StoppingAcquisition, sizeInfo);
            }
        }


        // DataSection

        internal static void SerializeRawCycleData(ISectionWriter section, IRawCycleData data, CachedValues.RawCycleSizeInfo sizeInfo, ref InterDataCustomHeader interDataCustomHeader)
        {            
	        // The fixed order is: inter-data header, size info, Information, then the optional
	        // blocks. DeserializeRawCycleData reads in exactly this order, so any reordering here
	        // breaks reading.
	        interDataCustomHeader.CRC = 0;
            // Stores the full per-cycle size, which lets a reader step from one cycle to the next
            // without decoding the payload.
            interDataCustomHeader.SerializedSize = sizeInfo.TotalSizeInBytesOnFile;
            interDataCustomHeader.StoppingId = data.Information.ConfigId.StoppingAcquisition;

	        section.Write(ref interDataCustomHeader);

	        
	        sizeInfo.Serialize(section);

	        // Data Values
	        SerializeProperty(section, data.Information);
	        if (DataToSave.IsSet(DataTypeToSave.DigitalInput))
		        SerializeProperty(section, data.DigitalInput);

	        if (DataToSave.IsSet(DataTypeToSave.Encoders))
                SerializeCollection(section, data.Encoders);

            if (DataToSave.IsSet(DataTypeToSave.ContextCycleInfo))
                SerializeCollection(section, data.ContextCycleInfo);

	        // One flag covers two collections, the 16-bit amplitudes followed by the A-scan data.
	        if (DataToSave.IsSet(DataTypeToSave.AscanData16))
	        {
		        SerializeCollection(section, data.AscanAmplitude16);
                SerializeCollection(section, data.AscanData);
	        }

	        if (DataToSave.IsSet(DataTypeToSave.AscanDataNormalized))
                SerializeCollection(section, data.AscanAmplitudeNormalized);

	        if (DataToSave.IsSet(DataTypeToSave.CscanData))
                SerializeCollection(section, data.CscanData);

            if (DataToSave.IsSet(DataTypeToSave.CscanValue))
                SerializeCollection(section, data.CscanValue);

	        // The TFM flag writes the cycle info struct followed by two collections.
	        if (DataToSave.IsSet(DataTypeToSave.TfmData))
	        {
		        SerializeProperty(section, data.TfmCycleInfo);
                SerializeCollection(section, data.TfmAmplitudeNormalized);
                SerializeCollection(section, data.TFMColumnData);
	        }
        }

        /// <summary>
        /// Rewrites an already laid-out cycle in place, touching only the header, Information and
        /// C-scan. It skips over the other blocks using offsets from sizeInfo. It always finishes
        /// by seeking to the start offset plus TotalSizeInBytesOnFile. For example, a cycle
        /// starting at 5000 with a total of 1200 leaves the cursor at 6200, even when the C-scan
        /// flag is off.
        /// </summary>
        internal static void SerializeOnlyRawCscan(ISectionWriter section, IRawCycleData data, CachedValues.RawCycleSizeInfo sizeInfo, ref InterDataCustomHeader interDataCustomHeader)
        {
            long cycleInformationOffset = section.Position;

            interDataCustomHeader.CRC = 0;
            interDataCustomHeader.SerializedSize = sizeInfo.TotalSizeInBytesOnFile;
            interDataCustomHeader.StoppingId = data.Information.ConfigId.StoppingAcquisition;
            
            section.Write(ref interDataCustomHeader);
            uint interDataCustomHeaderSize = sizeInfo.ThisStructSizeOnFile;
            // Advances past the size-info area after the header, which is left as it is on file.
            section.Seek(interDataCustomHeaderSize, System.IO.SeekOrigin.Current);

            SerializeProperty(section, data.Information);

            //Skip all datas of the cycle except the cscan
            section.Seek(sizeInfo.RawCscanOffsetFromCycleInfo, System.IO.SeekOrigin.Current);
            if (DataToSave.IsSet(DataTypeToSave.CscanData))
                SerializeCollection(section, data.CscanData);

            //Skip the remaining space
            long nextCycleInformationOffset = cycleInformationOffset + sizeInfo.TotalSizeInBytesOnFile;
            section.Seek(nextCycleInformationOffset, System.IO.SeekOrigin.Begin);            
        }

        /// <summary>
        /// Fills an already allocated RawCycleDataImpl in the same order SerializeRawCycleData
        /// writes. Each collection must already have the count and capacity recorded in the file,
        /// or DeserializeCollection throws.
        /// </summary>
        internal static void DeserializeRawCycleData(SectionHeader header, ISectionReader section, RawCycleDataImpl data, ref InterDataCustomHeader interDataCustomHeader)
        {
	        section.Read(ref interDataCustomHeader);

	        var sizeInfo = new CachedValues.RawCycleSizeInfo();
	        sizeInfo.Deserialize(section);

	        section.Read(ref data.ConcreteInformation);

	        if (DataToSave.IsSet(DataTypeToSave.DigitalInput))
		        section.Read(ref data.ConcreteDigitalInput);

            if (DataToSave.IsSet(DataTypeToSave.Encoders))
                DeserializeCollection(section, sizeInfo.EncodersSubZoneInfos, data.ConcreteEncoders, "RawCycleData.Encoder");

            if (DataToSave.IsSet(DataTypeToSave.ContextCycleInfo))
                DeserializeCollection(section, sizeInfo.ContextCycleInfoSubZoneInfos, data.ConcreteContextCycleInfo, "RawCycleData.ContextCycleInfo");

	        if (DataToSave.IsSet(DataTypeToSave.AscanData16))
            {
                DeserializeCollection(section, sizeInfo.AscanAmplitude16SubZoneInfos, data.ConcreteAscanAmplitude16, $"{nameof(RawCycleData)}.{nameof(data.AscanAmplitude16)}");
                DeserializeCollection(section, sizeInfo.AscanData16SubZoneInfos, data.ConcreteAscanData16, $"{nameof(RawCycleData)}.{nameof(data.AscanData)}");
            }

	        if (DataToSave.IsSet(DataTypeToSave.AscanDataNormalized))
                DeserializeCollection(section, sizeInfo.AscanAmplitudeNormalizedSubZoneInfos, data.ConcreteAscanAmplitudeNormalized, $"{nameof(RawCycleData)}.{nameof(data.AscanAmplitudeNormalized)}");

            if (DataToSave.IsSet(DataTypeToSave.CscanData))
                DeserializeCollection(section, sizeInfo.CscanDataSubZoneInfos, data.ConcreteCscanData, $"{nameof(RawCycleData)}.{nameof(data.CscanData)}");

            if (DataToSave.IsSet(DataTypeToSave.CscanValue))
                DeserializeCollection(section, sizeInfo.CscanValueSubZoneInfos, data.ConcreteCscanValue, $"{nameof(RawCycleData)}.{nameof(data.CscanValue)}");

	        if (DataToSave.IsSet(DataTypeToSave.TfmData))
	        {
		        section.Read(ref data.ConcreteTfmCycleInfo);
                DeserializeCollection(section, sizeInfo.TfmAmplitudeSubZoneInfos, data.ConcreteTfmAmplitudeNormalized, $"{nameof(RawCycleData)}.{nameof(data.TfmAmplitudeNormalized)}");
                DeserializeCollection(section, sizeInfo.TFMColumnDataSubZoneInfos, data.ConcreteTFMColumnData, $"{nameof(RawCycleData)}.{nameof(data.TFMColumnData)}");
	        }
        }

        /// <summary>
        /// Writes the total count and total capacity, then, when the count is non-zero, each
        /// adjacent read-only zone in order. An empty collection takes only the two totals.
        /// </summary>
        internal static void SerializeCollection<T>(ISectionWriter section, IMemoryZoneCollection<T> zones) where T : struct
        {
	        section.Write(zones.TotalCount);
	        section.Write(zones.TotalCapacity);

	        if (zones.TotalCount == 0) { return; }

	        var collection = zones.AdjacentsReadOnlyMemoryZones;

	        for (int i = 0; i < collection.Count; ++i)
	        {
		        var zone = collection[i];
		        section.Write(zone);
            }
	        
        }

        /// <summary>
        /// Validates the stored totals, allocates one block of the stored capacity, and reads the
        /// contents when count is non-zero. It then slices the block into sub zones following
        /// subZoneInfos. Each entry is repeated Repeat times, and each slice starts where the
        /// previous one's capacity ended. For example, one entry {Count 3, Capacity 4, Repeat 2}
        /// yields zones at 0 and 4 and needs a capacity of at least 8.
        /// </summary>
        internal static void DeserializeCollectionAllocate<T>(ISectionReader section, MemoryAllocator<T> allocator, MemoryZoneExtension.ConsecutiveCount[] subZoneInfos, IMemoryZoneCollection<T> destination) where T : struct
        {
	        int count = section.ReadInt();
	        int capacity = section.ReadInt();

	        // int.MaxValue is rejected so that capacity + 1 in the Resize call below cannot
	        // overflow.
	        if (count < 0 || capacity < 0 || count > capacity || capacity == int.MaxValue)
	        { throw new ArgumentException($"Invalid file: count ({count}) and capacity ({capacity}) are out of range"); }

	        allocator.Resize(capacity + 1);
	        var collection = allocator.Allocate(capacity, count);

	        if (count != 0) { section.Read(collection); }

	        uint currentIndex = 0;

	        for (int i = 0; i < subZoneInfos.Length; ++i)
	        {
		        var subInfo = subZoneInfos[i];
		        for (int j = 0; j < subInfo.Repeat; ++j)
		        {
			        // Each sub zone must use no more than its own capacity and must end within the
			        // allocated block, checked in long to avoid uint overflow.
			        if ((long)subInfo.Count > (long)subInfo.Capacity || (long)currentIndex + (long)subInfo.Capacity > capacity)
			        { throw new ArgumentException($"Invalid file: sub zone at index {currentIndex} exceeds capacity ({capacity})"); }

			        var subZone = collection.CreateConcreteSubMemoryZone((int)currentIndex, (int)subInfo.Count, (int)subInfo.Capacity);
			        destination.Add(subZone);
			        currentIndex += subInfo.Capacity;
		        }
	        }
	        
        }

        /// <summary>
        /// Does not allocate: the destination must already match the stored count and capacity. The
        /// whole content is then read into the first adjacent zone.
        /// </summary>
        internal static void DeserializeCollection<T>(ISectionReader section, MemoryZoneExtension.ConsecutiveCount[] subZoneInfos, MemoryZoneCollection<T> destination, string collectionDebugName) where T : struct
        {
	        int count = section.ReadInt();
	        int capacity = section.ReadInt();
	        if (destination.TotalCount != count) { Exceptions.ThrowExpectedAndActualCountDiffers(destination.TotalCount, count, collectionDebugName); }
	        if (destination.TotalCapacity != capacity) { Exceptions.ThrowExpectedAndActualCapacityDiffers(destination.TotalCapacity, capacity, collectionDebugName); }

	        if (count != 0)
	        {
		        var zone = destination.AdjacentsMemoryZones[0];
		        section.Read(zone);
	        }
        }

        /// <summary>
        /// The struct is written as its raw bytes; a by-value copy is passed by ref to the writer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void SerializeProperty<T>(ISectionWriter section, T data) where T : struct
        {
	        section.Write(ref data);
        }

        /// <summary>
        /// The exception is named after the argument's type, not the parameter.
        /// </summary>
        private static void RequireNotNull<T>(T patente) where T : class
        {
            if (patente == null)
                throw new ArgumentNullException(typeof(T).Name);
        }

        /// <summary>
        /// Requires full equality with the current file version.
        /// </summary>
        private static void RequireCurrentVersion(Minoza.Foundation.ExtensibleFile.Version actualVersion)
        {
            if (!FileVersion.CurrentVersion.Equals(actualVersion))
                throw new ArgumentException($"Unknown format version.  Expected {FileVersion.CurrentVersion} but got {actualVersion}");
        }

        /// <summary>
        /// Compares only the Version field of VersionInfo, which is looser than the overload above.
        /// </summary>
        private static void RequireCurrentVersion(VersionInfo actualVersion)
        {
            if (actualVersion.Version != FileVersion.CurrentVersion.Version)
                throw new System.ArgumentException($"Unknown format version.  Expected {FileVersion.CurrentVersion.Version} but got {actualVersion.Version}");
        }

        /// <summary>
        /// Throw helpers; every method here always throws and never returns.
        /// </summary>
        internal static class Exceptions
        {
            public static void ThrowExpectedAndActualCountDiffers(int expectedCount, int actualCount, string argument)
            {
	            throw new System.ArgumentException($"Expected count ({expectedCount}) and actual count ({actualCount}) differs in {argument}");
            }

            public static void ThrowExpectedAndActualCapacityDiffers(int expectedCount, int actualCount, string argument)
            {
	            throw new System.ArgumentException($"Expected capacity ({expectedCount}) and actual capacity ({actualCount}) differs in {argument}");
            }

            public static void ThrowDescriptorAndDataDoesntMatch(string message)
            {
	            throw new ArgumentException($"Descriptors and CycleData saved doesn't match ({message})");
            }

            public static void ThrowUnexpected(string argument)
            {
	            throw new InvalidOperationException($"Unexpected error occured: {argument}");
            }
        }
    }
}
