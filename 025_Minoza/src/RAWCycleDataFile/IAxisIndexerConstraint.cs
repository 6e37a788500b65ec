/*
 * Declares a resettable cursor over long values that also reports an axis index.
 */
namespace Minoza.RAWCycleDataFile;

internal interface IAxisIndexerConstraint
{
    long CurrentValue { get; }
    int AxisIndexInPosition { get; }
    bool MoveNext();
    void Reset();
}
