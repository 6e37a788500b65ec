/*
 * Callback signature for IDataComponent.DataOverflowed, carrying an overflow status and a source
 * string.
 */
namespace Minoza.DataComponent
{
   public delegate void DataOverflowEventHandler ( OverflowStatus status, string source );
}
