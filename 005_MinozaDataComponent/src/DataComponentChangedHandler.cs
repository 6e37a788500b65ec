/*
 * Callback receiving the data component whose Connected or Disconnected event fired.
 */
namespace Minoza.DataComponent
{
   public delegate void DataComponentChangedHandler ( IDataComponent dataComponent );
}
