/*
 * Enumerates the platform errors: hot device, hot battery and low battery.
 */
namespace Minoza.BusinessCore.PlatformAccess.Interface
{
    public enum PlatformError
    {
        HotDevice,
        HotBattery,
        LowBattery
    }
}
