using System;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;

/// <summary>
/// The version of the V1 layout, stamped in every section header and custom header it writes.
/// </summary>
internal static class FileVersion
{
    public static readonly VersionInfo CurrentVersion = new VersionInfo(1, 0, 0, 0, VersionInfo.VersionQualifier.Release);

    public new static string ToString() => CurrentVersion.ToExtensibleFileVersion().ToString();
}

/// <summary>
/// Holds the descriptors of the cycles stored in the data section.
/// </summary>
internal static class DescriptorSection
{
    public static readonly Guid Guid = new Guid("4C66ECDF-7AA3-4A89-B2FF-6CE12B298009");
    public static readonly Foundation.ExtensibleFile.Version Version = FileVersion.CurrentVersion.ToExtensibleFileVersion();
}

/// <summary>
/// Holds the cycles, one record of a fixed size per cycle after the data custom header.
/// </summary>
internal static class DataSection
{
    public static readonly Guid Guid = new Guid("2CB7FC87-E6E2-4D89-93EC-08EC6C3C8F8C");
    public static readonly Foundation.ExtensibleFile.Version Version = FileVersion.CurrentVersion.ToExtensibleFileVersion();
}

/// <summary>
/// Holds the position of each cycle of a positional file and the byte offset of its record.
/// </summary>
internal static class PositionSection
{
    public static readonly Guid Guid = new Guid("2CB7FC87-E6E2-4D89-93EC-19EA6C319F9C");
    public static readonly Foundation.ExtensibleFile.Version Version = FileVersion.CurrentVersion.ToExtensibleFileVersion();
}

internal static class Constants
{
    /// <summary>
    /// Byte size of the count and size fields written in front of the serialized blocks.
    /// </summary>
    public const uint DefaultDataStreamMarkerSize = sizeof(uint);
}
