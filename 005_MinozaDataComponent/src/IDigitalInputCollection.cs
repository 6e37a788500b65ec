/*
 * Digital input states keyed by uint, plus the inputs bitmask as a ulong.
 */
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
   public interface IDigitalInputCollection : IUltrasoundData, IReadOnlyDataCollection<uint, bool>
   {
      ulong InputsMask { get; }
   }
}
