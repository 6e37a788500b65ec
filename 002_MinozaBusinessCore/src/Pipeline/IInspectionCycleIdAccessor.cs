/*
 * Exposes a readable and writable ulong inspection cycle identifier.
 */
namespace Minoza.BusinessCore.Pipeline
{
    internal interface IInspectionCycleIdAccessor
    {
        ulong InspectionCycleId { get; set; }
    }
}
