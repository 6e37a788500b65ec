/*
 * The signal edge, rising or falling, that triggers a custom digital input command.
 */
namespace Minoza.BusinessCore.DigitalInput
{
    public enum TriggerEventType
    {
        Rising,
        Falling
    }
}
