/*
 * Internal choice between a fixed step and an automatic step.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    enum UpdateStrategy
    {
        FixedStep,
        AutoStep
    }
}
