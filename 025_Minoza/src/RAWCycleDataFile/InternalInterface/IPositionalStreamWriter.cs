/*
 * Declares writing a raw cycle at a given position, with a PositionStatus as the result.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;

namespace Minoza.RAWCycleDataFile.InternalInterface;

internal interface IPositionalStreamWriter
{
    PositionStatus WriteAt(Position position, IRawCycleData rawCycleData);
}
