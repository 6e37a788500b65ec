namespace Minoza.RAWCycleDataFile.RawCycleFile;

using System;

/// <summary>
/// Section identifiers and default sizes for the cycle data file; sizes are in bytes and use powers
/// of 1024.
/// </summary>
public static class DataFileDefinition
{
    public const long KiloByte = 1024;
    public const long MegaByte = KiloByte * 1024;
    public const long GigaByte = MegaByte * 1024;
    public const long TeraByte = GigaByte * 1024;
    /// <summary>
    /// 1024^5 still fits in a long, which is why these are long and not int.
    /// </summary>
    public const long PetaByte = TeraByte * 1024;

    public static class BusinessSection
    {
        /// <summary>
        /// These Guids identify sections inside the file, so changing one leaves existing files
        /// unreadable under the new value.
        /// </summary>
        public static readonly Guid Guid = new("6B0CED33-E956-4804-BD37-2C745E6B3230");
        public const long DefaultReservedSize = MegaByte; // Default Reserved size (Preallocated in file).
    }

    public static class ModelSection
    {
        public static readonly Guid Guid = new("61B2E912-526E-467D-AF4B-33CF08299A12");
        public const long DefaultReservedSize = MegaByte; // Default Reserved size (Preallocated in file).
    }

    public static class PreviewSection
    {
        public static readonly Guid Guid = new("DFD892F6-7A19-4AC1-B8EE-7C6AD44401D1");

        public static readonly Foundation.ExtensibleFile.Version Version = new(VersionMajor, VersionMinor, VersionQualifier, VersionBuild);
        public const byte VersionMajor = 1;
        public const byte VersionMinor = 1;
        public const Foundation.ExtensibleFile.VersionQualifier VersionQualifier = Foundation.ExtensibleFile.VersionQualifier.Release;
        public const byte VersionBuild = 1;

        public const long DefaultReservedSize = MegaByte; // Default Reserved size (Preallocated in file).
    }

    public static class DescriptorSection
    {
        /// <summary>
        /// GuidString is a separate constant from the Guid field, which comes from the V1 format;
        /// the two are not tied together here.
        /// </summary>
        public const string GuidString = "4C66ECDF-7AA3-4A89-B2FF-6CE12B298009";

        /* We don't want this things to depends on Odat format V1 ramifications so it's have been reduced to constant value. */
        public static readonly Guid Guid = OdatFile.Format.V1.DescriptorSection.Guid;
        public static readonly Foundation.ExtensibleFile.Version Version = OdatFile.Format.V1.DescriptorSection.Version;

        /// <summary>
        /// 12 MiB reserved, with a 10 MiB cache that stays below it.
        /// </summary>
        public const long DefaultReservedSize = KiloByte * 1024 * 12; // Default Reserved size (Preallocated in file).
        public const long DefaultCacheSize = KiloByte * 1024 * 10; // Default size of cache.
        public const bool DefaultAutoShrink = true;
    }

    public static class DataSection
    {
        public const string GuidString = "2CB7FC87-E6E2-4D89-93EC-08EC6C3C8F8C";

        /* We don't want this things to depends on Odat format V1 ramifications so it's have been reduced to constant value. */
        public static readonly Guid Guid = OdatFile.Format.V1.DataSection.Guid;
        public static readonly Foundation.ExtensibleFile.Version Version = OdatFile.Format.V1.DataSection.Version;

        /// <summary>
        /// 25 MiB reserved but only a 64 KiB cache, far smaller than the reservation.
        /// </summary>
        public const long DefaultReservedSize = MegaByte * 25; // Default Reserved size (Preallocated in file).
        public const long DefaultCacheSize = KiloByte * 64; // Default size of cache.
        public const bool DefaultAutoShrink = true;
    }

    public static class PositionSection
    {
        public const string GuidString = "2CB7FC87-E6E2-4D89-93EC-19EA6C319F9C";
        /* We don't want this things to depends on Odat format V1 ramifications so it's have been reduced to constant value. */
        public static readonly Guid Guid = OdatFile.Format.V1.PositionSection.Guid;
        public static readonly Foundation.ExtensibleFile.Version Version = OdatFile.Format.V1.PositionSection.Version;

        public const long DefaultReservedSize = MegaByte * 10; // Default Reserved size (Preallocated in file).
        public const long DefaultCacheSize = MegaByte * 5; // Default size of cache.
        public const bool DefaultAutoShrink = true;
    }

    public static class ApplicationInfoSection
    {
        /// <summary>
        /// 50 bytes, above the 20-byte minimum set in the V1 ApplicationInfoSection.
        /// </summary>
        public const long DefaultReservedSize = 50; // In bytes.
    }

    /// <summary>
    ///  Setup Custom Section.
    /// </summary>
    public static class SetupSections
    {
        /// <summary>
        /// 6 MiB; the V1 SetupSection minimum is derived from this value.
        /// </summary>
        public const long DefaultReservedSize = KiloByte * 1024 * 6; // Default Reserved size (Preallocated in file).

        // No guid for this custom setup section, it is specified using the path inside the file.
    }
}
