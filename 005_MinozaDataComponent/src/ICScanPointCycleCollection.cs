/*
 * Gate collections of C-scan points keyed by uint, with total quantity, total capacity and bulk
 * copy.
 */
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
    public interface ICScanPointCycleCollection : IUltrasoundData, IReadOnlyDataCollection<uint, ICScanPointByGateCollection>
    {
        int TotalPointQuantity { get; }
        int TotalPointCapacity { get; }

        int CopyTo(CScanPoint[] destination, int destinationOffset);
    }
}
