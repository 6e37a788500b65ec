/*
 * Encoders keyed by uint, with total data capacity and bulk copy into EncoderValue arrays.
 */
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
   public interface IEncoderCollection : IUltrasoundData, IReadOnlyDataCollection<uint, IEncoder>
   {
      int TotalDataCapacity { get; }

      int CopyTo ( EncoderValue[] destination, int destinationOffset );
   }
}
