namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Returns a list with drive previously retrieved from the system.
    /// </summary>
    public interface IDrive
    {
        /// <summary>
        /// Wrapper over DriveInfo.GetDrives from .Net framework.
        /// </summary>
        IDriveInfo[] GetDrives();

        /// <summary>
        /// Returns a specific drive given its name.
        /// </summary>
        /// <param name="driveName">The drive name.</param>
        IDriveInfo GetDrive(string driveName);
    }

    /// <summary>
    /// Wrapper over the DriveInfo object from System.IO.
    /// </summary>
    public interface IDriveInfo
    {
        /// <summary>
        /// Wrapper over the DriveInfo.Name property.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Wrapper over the DriveInfo.DriveFormat property.
        /// </summary>
        string DriveFormat { get; }

        /// <summary>
        /// Wrapper over the DriveInfo.TotalSize property.
        /// </summary>
        long TotalSize { get; }

        /// <summary>
        /// Wrapper over the DriveInfo.AvailableFreeSpace property.
        /// </summary>
        long AvailableFreeSpace { get; }
    }
}
