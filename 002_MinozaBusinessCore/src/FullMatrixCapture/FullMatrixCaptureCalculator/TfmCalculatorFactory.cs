/*
 * Creates a TfmCalculator. It is wrapped in the timing and logging decorator when diagnostics
 * statistics are enabled or the developer settings turn on the calculator logger.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    /// <summary>
    /// Creates TfmCalculator.
    /// </summary>
    public class TfmCalculatorFactory: ITfmCalculatorFactory
    {
        public ITfmCalculator Create()
        {
            var calculator = new TfmCalculator();
            if (Diagnostic.Statistics.IsEnabled || DeveloperSettings.DeveloperSettingsFile.CurrentSettings.TfmCalculatorSettings.UseCalculatorLogger)
            {
                return new TfmCalculatorLogger(calculator);
            }
            return calculator;
        }
    }
}
