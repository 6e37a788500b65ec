/*
 * Copies struct items into a caller array, starting at the given offset.
 */
using System; // obsolete

namespace UltrasoundFoundation.Data
{
    [Obsolete]
    public interface IFastCopiable<TSource>
    where TSource : struct
    {
        void CopyTo(TSource[] destination, int destinationOffset);    
    }
}
