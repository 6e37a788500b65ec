/*
 * Selects how clearing places the position: past the custom header, or at zero.
 */
namespace Minoza.DataAbstraction.RAWCycleDataFile.Format.V1
{
    internal enum ClearPositionBehaviorEnum
    {
        MoveAfterCustomHeader,
        StayAtPositionZero
    };
}
