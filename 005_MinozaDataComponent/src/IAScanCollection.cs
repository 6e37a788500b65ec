/*
 * A-scans keyed by uint, with bulk copy and a combined point capacity.
 */
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
   public interface IAScanCollection : IUltrasoundData, IReadOnlyDataCollection<uint, IAScan>, IAScanFastCopiable
   {
      int TotalPointCapacity { get; }
   }
}
