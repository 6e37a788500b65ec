/*
 * Creates the delay calculator, choosing the timed diagnostic variant when statistics are enabled
 * and the plain TfmCalculator otherwise.
 */
using Minoza.BusinessCore.Diagnostic;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    public class TfmCalculatorFactory : ITfmCalculatorFactory
    {
        /// <inheritdoc/>
        public ITfmCalculator Create()
        {
            return Statistics.IsEnabled ? new Diagnostic.TimedTfmCalculator() : new TfmCalculator() as ITfmCalculator;
        }
    }
}
