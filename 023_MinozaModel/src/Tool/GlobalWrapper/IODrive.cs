/*
 * Lists the machine's drives, or opens one by name, through DriveInfo, and wraps each in an
 * IODriveInfo so callers see only IDriveInfo.
 */
using System.IO;

namespace Minoza.Model.Tool.GlobalWrapper
{
    public sealed class IODrive : IDrive
    {
        public IDriveInfo[] GetDrives()
        {
            DriveInfo[] drives =  DriveInfo.GetDrives();
            IDriveInfo[] iDrives = new IDriveInfo[drives.Length];
            for(int i = 0; i < drives.Length; i++)
            {
                iDrives[i] = new IODriveInfo(drives[i]);
            }
            return iDrives;
        }

        public IDriveInfo GetDrive(string driveName) => new IODriveInfo(new DriveInfo(driveName));
    }
}
