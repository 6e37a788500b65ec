/*
 * Ways to update the computation zone: a fixed or automatic step, and whether an update
 * reprograms.
 */
namespace Minoza.BusinessCore.FullMatrixCapture
{
    public enum ComputationZoneUpdateStrategy
    {
        FixedStepAndProgrammingOnUpdate,
        FixedStepAndNoProgrammingOnUpdate,
        AutoStepAndNoProgrammingOnUpdate
    }
}
