/*
 * Forwards name, format and sizes to a wrapped DriveInfo on every read, so values stay current and
 * DriveInfo exceptions, as for a drive not ready, arise at access.
 */
using System.IO;

namespace Minoza.Model.Tool.GlobalWrapper
{
    internal sealed class IODriveInfo : IDriveInfo
    {
        private readonly DriveInfo _driveInfo;
        public string Name => _driveInfo.Name;
        public string DriveFormat => _driveInfo.DriveFormat;
        public long TotalSize => _driveInfo.TotalSize;
        public long AvailableFreeSpace => _driveInfo.AvailableFreeSpace;
        public IODriveInfo(DriveInfo driveInfo)
        {
            _driveInfo = driveInfo;
        }
    }
}
