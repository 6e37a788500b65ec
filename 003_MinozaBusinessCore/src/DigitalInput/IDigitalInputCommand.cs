/*
 * A digital input command, identified by a uint ID and its command type.
 */
namespace Minoza.BusinessCore.DigitalInput
{
    public interface IDigitalInputCommand
    {
        uint ID { get; }
        CommandType Type { get; }
    }
}
