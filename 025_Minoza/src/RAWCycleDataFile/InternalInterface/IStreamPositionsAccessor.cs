/*
 * Declares queries over a stream's positions: dimension, membership and out-of-patch tests,
 * position count, first and last positions, and all positions in natural order.
 */
using System.Collections.Generic;
using Minoza.DataComponent;

namespace Minoza.RAWCycleDataFile.InternalInterface;

internal interface IStreamPositionsAccessor
{
    PositionDimension Dimension();
    bool StreamContainsPosition(Position position);
    long PositionCountInFile { get; }
    bool PositionIsOutOfPatch(Position position);
    Position GetFirstPosition();
    Position GetLastPosition();

    ICollection<Position> GetAllPositionsInNaturalOrder();
}
