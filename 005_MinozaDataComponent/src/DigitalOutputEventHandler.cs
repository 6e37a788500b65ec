/*
 * Callback signature for IDataComponent.DigitalOutputStateChanged, giving the output type that
 * changed and its new state.
 */
using Minoza.DataComponent.IoDevice;

namespace Minoza.DataComponent
{
   public delegate void DigitalOutputEventHandler ( OutputType type, IoState state );
}
