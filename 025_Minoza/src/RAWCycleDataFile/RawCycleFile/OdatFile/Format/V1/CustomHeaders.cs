using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;

/// <summary>
/// First bytes of the data section: what is saved per cycle and where the ring of records stands.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct DataSectionCustomHeader
{
    public static readonly int StaticSizeOf = Unsafe.SizeOf<DataSectionCustomHeader>();

    [Flags]
    public enum DataInfoEnum : ulong
    {
        HistoricalFile = 1u << 0,
        PositionalFile = 1u << 1,
        Axis0Present = 1u << 2,
        Axis1Present = 1u << 3,
        Axis2Present = 1u << 4,
        Axis3Present = 1u << 5,
        Axis4Present = 1u << 6
    }

    public VersionInfo Version;
    public ulong DataSavedMask;
    public ulong DataInfoMask;
    public uint CRC;
    /// <summary>
    /// Records written since the section was created; past the reserved count it keeps growing.
    /// </summary>
    public long TotalCount;
    /// <summary>
    /// Slot the next record overwrites once the ring is full.
    /// </summary>
    public long NextPositionIndex;
    public long Axis0WrittenCountInFile;
    public long Axis0ReservedCountInFile;
}

/// <summary>
/// First bytes of the position section; the positions follow it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct PositionSectionCustomHeader
{
    public static readonly int StaticSizeOf = Unsafe.SizeOf<PositionSectionCustomHeader>();

    public static PositionSectionCustomHeader Default => new PositionSectionCustomHeader { Version = FileVersion.CurrentVersion };

    [Flags]
    public enum DataInfoEnum : uint
    {
        PositionalFile = 1u << 1
    }

    public VersionInfo Version;
    public uint DataInfoMask;
    public uint Dimenstions;
    public uint Count;
    public uint Axis0Start;
    public uint Axis0End;
    public uint Axis1Start;
    public uint Axis1End;
    public uint CRC;
}

/// <summary>
/// First bytes of the descriptor section; the descriptors follow it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct DescriptorSectionCustomHeader
{
    public static readonly int StaticSizeOf = Unsafe.SizeOf<DescriptorSectionCustomHeader>();

    public static DescriptorSectionCustomHeader Default => new DescriptorSectionCustomHeader { Version = FileVersion.CurrentVersion };

    public VersionInfo Version;
    public ulong DataSavedMask;
    public uint Count;
    public uint CRC;
}

/// <summary>
/// In front of each descriptor: the byte size of everything stored for it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct InterDescriptorCustomHeader
{
    public static readonly int StaticSizeOf = Unsafe.SizeOf<InterDescriptorCustomHeader>();

    public static InterDescriptorCustomHeader Default => new InterDescriptorCustomHeader();

    public uint SerializedSize;
    public uint CRC;
}

/// <summary>
/// In front of each cycle record: its byte size and the configuration its descriptor is kept under.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct InterDataCustomHeader
{
    public static readonly int StaticSizeOf = Unsafe.SizeOf<InterDataCustomHeader>();

    public uint SerializedSize;
    public uint StoppingId;
    public uint CRC;
}
