/*
 * Factory that hands out an inert calculator whose methods return empty results and default
 * values.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    public class NullTfmCalculatorFactory : ITfmCalculatorFactory
    {
        public ITfmCalculator Create()
        {
            return new NullTfmCalculator();
        }
    }
}
