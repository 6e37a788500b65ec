using BaseUtil.Net.MemoryZone;
using Minoza.Foundation.ExtensibleFile;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;

namespace Minoza.RAWCycleDataFile.Extension;

/// <summary>
/// The section forms of the V1 serializer calls, and the checksum of a section's data.
/// </summary>
internal static class SectionExtension
{
    internal static void SerializeProperty<T>(this ISectionWriter section, T data) where T : struct
        => BinarySerializer.SerializeProperty(section, data);

    internal static void SerializeCollection<T>(this ISectionWriter section, IMemoryZoneCollection<T> zones) where T : struct
        => BinarySerializer.SerializeCollection(section, zones);

    internal static void DeserializeCollectionAllocate<T>(this ISectionReader section, MemoryAllocator<T> allocator, MemoryZoneExtension.ConsecutiveCount[] subZoneInfos, IMemoryZoneCollection<T> destination) where T : struct
        => BinarySerializer.DeserializeCollectionAllocate(section, allocator, subZoneInfos, destination);

    /// <summary>
    /// CRC-32 (IEEE 802.3) of every data byte of the section, from its start.
    /// </summary>
    internal static uint ComputeCrcOnData(this ISectionReader section)
    {
        long position = section.Position;
        byte[] data = section.ReadAllBytes();
        section.Seek(position, System.IO.SeekOrigin.Begin);

        uint crc = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int bit = 0; bit < 8; bit++)
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
        }
        return ~crc;
    }
}
