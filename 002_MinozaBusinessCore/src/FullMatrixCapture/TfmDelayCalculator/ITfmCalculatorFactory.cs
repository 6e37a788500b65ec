/*
 * Hands out calculator instances through one parameterless Create method.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    public interface ITfmCalculatorFactory
    {
        ITfmCalculator Create();
    }
}
