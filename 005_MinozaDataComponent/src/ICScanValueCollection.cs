/*
 * C-scan values keyed by uint, with bulk copy into a CScanValue array.
 */
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
   public interface ICScanValueCollection : IUltrasoundData, IReadOnlyDataCollection<uint, ICScanValue>
   {
      int CopyTo ( CScanValue[] destination, int destinationOffset );
   }
}
