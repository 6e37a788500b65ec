/*
 * Exposes an event for changes in digital output state.
 */
using Minoza.DataComponent;

namespace Minoza.Model.DigitalOutput
{
    public interface IDigitalOutputObserver
    {
        event DigitalOutputEventHandler DigitalOutputStateChanged;
    }
}
