/*
 * Lets callers obtain ITfmCalculator instances without constructing a concrete calculator.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    public interface ITfmCalculatorFactory
    {
        ITfmCalculator Create();
    }
}
