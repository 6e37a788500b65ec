/*
 * Distinguishes predefined digital input commands from custom commands created around an action.
 */
namespace Minoza.BusinessCore.DigitalInput
{
    public enum CommandType
    {
        Builtin,
        Custom
    }
}
