/*
 * Internal factory whose single method creates a calculator parameters backup.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.ParametersBackup
{
    interface ITFMCalculatorParametersBackupFactory
    {
        ITFMCalculatorParametersBackup CreateBackup();
    }
}
