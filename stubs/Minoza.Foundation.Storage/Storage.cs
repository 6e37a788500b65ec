// Stand-in for the maker's storage library (Minoza.Foundation.Storage): the drives and folders
// where files are stored, as the model and the file access use them.
using System;
using System.IO;
using System.Linq;

namespace Minoza.Foundation.Storage
{
    /// <summary>
    /// A place where files are stored (a folder on a device).
    /// </summary>
    public interface IStorageLocation
    {
        StorageDevice Device { get; }

        /// <summary>
        /// The folder on the device, rooted.
        /// </summary>
        string FullPath { get; }

        /// <summary>
        /// The name of a LocationTypes member.
        /// </summary>
        string LocationType { get; }
    }

    /// <summary>
    /// Gives the next file name in a series.
    /// </summary>
    public interface INameGenerator
    {
        /// <summary>
        /// The first name of the series, from start, that no file of destination has (whatever
        /// its extension).
        /// </summary>
        string GetNextName(IStorageLocation destination, string prefix, uint start);
    }

    /// <summary>
    /// Names numbered after the prefix: "Scan1", "Scan2", …
    /// </summary>
    public sealed class NumberNameGenerator : INameGenerator
    {
        public string GetNextName(IStorageLocation destination, string prefix, uint start)
        {
            prefix = prefix ?? string.Empty;
            for (var number = start; ; number++)
            {
                var name = prefix + number;
                if (!IsNameUsed(destination, name) || number == uint.MaxValue)
                    return name;
            }
        }

        /// <summary>
        /// Whether a file of destination has this name, whatever its extension.
        /// </summary>
        public static bool IsNameUsed(IStorageLocation destination, string name)
        {
            var directory = destination?.FullPath;
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                return false;
            return Directory.EnumerateFiles(directory, name + ".*").Any()
                || System.IO.File.Exists(System.IO.Path.Combine(directory, name));
        }
    }

    public enum AccessRights
    {
        ReadOnly
    }

    public enum LocationTypes
    {
        File,
        InMemory,
        Temporary
    }

    /// <summary>
    /// A drive, known by its root path.
    /// </summary>
    public class StorageDevice
    {
        public StorageDevice(string path)
        {
            Path = path;
        }

        /// <summary>
        /// The device the application runs from.
        /// </summary>
        public static StorageDevice RunningDevice => new StorageDevice(System.IO.Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory));

        public string Path { get; }

        /// <summary>
        /// The free space left on the device, in bytes (0 when the drive is not ready).
        /// </summary>
        public long Capacity
        {
            get
            {
                var drive = new DriveInfo(Path);
                return drive.IsReady ? drive.AvailableFreeSpace : 0;
            }
        }
    }

    /// <summary>
    /// A folder on a device, given relative to the device's root.
    /// </summary>
    public class StorageLocation : IStorageLocation
    {
        public StorageLocation(StorageDevice device, string path, AccessRights accessRights, string locationType)
        {
            Device = device;
            FullPath = System.IO.Path.Combine(device.Path, path);
            AccessRights = accessRights;
            LocationType = locationType;
        }

        public StorageDevice Device { get; }
        public string FullPath { get; }
        public AccessRights AccessRights { get; }
        public string LocationType { get; }
    }
}
