/*
 * Per-gate C-scan point collections keyed by gate identifier, with a total point count and bulk
 * copy.
 */
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
    public interface ICScanPointByGateCollection : IReadOnlyDataCollection<ushort, ICScanPointByEventTypeCollection>, IUltrasoundData
    {
        int TotalPointQuantity { get; }

        int CopyTo(CScanPoint[] destination, int destinationOffset);
    }
}
