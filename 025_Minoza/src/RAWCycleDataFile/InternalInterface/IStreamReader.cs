/*
 * Declares reading a raw cycle at a position into an out parameter, returning a PositionStatus,
 * plus the cycle count and current index.
 */
namespace Minoza.RAWCycleDataFile.InternalInterface;

using DataComponent;
using DataLayerToolbox.RAWCycleData.File;

internal interface IStreamReader
{
    long RawCycleCurrentCountInFile { get; }
    PositionStatus ReadAt(Position position, out RawCycleDataImpl rawCycleData);
    long CurrentPositionIndex { get; }
}
