/*
 * Exposes the digital inputs as a choice property from which one is picked.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.DigitalInput
{
    internal interface IDigitalInputSelection
    {
        IChoiceProperty<IDigitalInput> DigitalInputs { get; }
    }
}
