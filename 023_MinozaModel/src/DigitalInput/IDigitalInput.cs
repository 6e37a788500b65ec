/*
 * One digital input: its identifier, the command assigned to it, and whether it is enabled.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.DigitalInput
{
    public interface IDigitalInput
    {
        DigitalInputIdentifier ID { get; }

        IChoiceProperty<DigitalInputCommand> InputCommand { get; }

        IValueProperty<bool> IsEnabled { get; }
    }
}
