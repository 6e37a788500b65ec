/*
 * Collections of C-scan values keyed by uint, with total data capacity and bulk copy.
 */
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
    public interface ICScanValueCycleCollection : IUltrasoundData, IReadOnlyDataCollection<uint, ICScanValueCollection>
    {
        int TotalDataCapacity { get; }

        int CopyTo(CScanValue[] destination, int destinationOffset);
    }
}
