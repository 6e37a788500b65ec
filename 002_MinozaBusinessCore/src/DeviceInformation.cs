/*
 * Holds a device's module id, platform id and serial number as read-only values that the
 * constructor sets once.
 */
namespace Minoza.BusinessCore
{
    public class DeviceInformation
    {
        public ulong ModuleId { get; }

        public ulong PlatformId { get; }

        public string SerialNumber { get; }

        public DeviceInformation(ulong moduleId, ulong platformId, string serialNumber)
        {
            ModuleId = moduleId;
            PlatformId = platformId;
            SerialNumber = serialNumber;
        }
    }
}
