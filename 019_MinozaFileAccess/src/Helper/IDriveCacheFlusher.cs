/*
 * Flushes one drive, named by its letter and colon, and returns a bool result.
 */
namespace Minoza.FileAccess.Helper
{
    public interface IDriveCacheFlusher
    {
        bool FlushDrive(string driveCharWithColon);
    }
}
