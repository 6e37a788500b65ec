/*
 * Names the three combinations of step mode and whether an update reprograms.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    public enum ComputationZoneUpdateStrategy
    {
        FixedStepAndProgrammingOnUpdate,
        FixedStepAndNoProgrammingOnUpdate,
        AutoStepAndNoProgrammingOnUpdate
    }
}
