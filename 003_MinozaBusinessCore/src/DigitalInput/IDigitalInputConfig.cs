/*
 * One digital input, identified by ID, whose assigned command is exposed as an observable value.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.DigitalInput
{
    public interface IDigitalInputConfig
    {
        uint ID { get; }
        IObservableValue<IDigitalInputCommand> Command { get; }
    }
}
