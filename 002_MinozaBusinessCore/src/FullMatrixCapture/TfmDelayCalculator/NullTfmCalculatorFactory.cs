/*
 * Creates a new NullTfmCalculator on every call to Create, so callers never share an instance.
 */
using Minoza.BusinessCore.FullMatrixCapture.Tfm;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    public class NullTfmCalculatorFactory : ITfmCalculatorFactory
    {
        public ITfmCalculator Create()
        {
            return new NullTfmCalculator();
        }
    }
}
