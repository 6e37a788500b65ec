/*
 * Defines two enums naming where the position ends up after a write and after a clear.
 */
using Minoza.DataComponent;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter;

internal enum WritePositionBehaviorEnum
{
    ReturnToCurrentPositionAfterWrite,
    StayThereAfterWrite
}

internal enum ClearPositionBehaviorEnum
{
    MoveAfterCustomHeader,
    StayAtPositionZero
}
