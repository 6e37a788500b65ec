/*
 * Two grades of remaining disk space, Low and Critical; no normal state exists.
 */
namespace Minoza.Model
{
    public enum HardDiskSpaceStatus
    {
        Low,
        Critical
    }
}
