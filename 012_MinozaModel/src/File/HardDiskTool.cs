/*
 * Returns free bytes on the drive of the running storage device, or 0 when that drive isn't ready.
 */
using System.IO;
using Minoza.Foundation.Storage;

namespace Minoza.Model.File {
  public static class HardDiskTool {
    public static long GetAvailableFreeSpace() {
      string root = Path.GetPathRoot(StorageDevice.RunningDevice.Path);
      DriveInfo drive = new DriveInfo(root);
      if (!drive.IsReady) {
        return 0;
      }
      return drive.AvailableFreeSpace;
    }
  }
}
