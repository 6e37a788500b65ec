/*
 * Single C-scan value with its data type, axis and status.
 */
namespace Minoza.DataComponent
{
   public interface ICScanValue : IUltrasoundData, IStatus
   {
      float Value { get; }
      DataType Type { get; }
      IAxis Axis { get; }
   }
}
