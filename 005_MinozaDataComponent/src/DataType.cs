/*
 * Kind of value a C-scan value holds, as read through ICScanValue.Type.
 */
namespace Minoza.DataComponent
{
   public enum DataType
   {
      Amplitude,
      Position,
      Signed,
   }
}
