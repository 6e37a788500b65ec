/*
 * Internal factory whose CreateBackup produces ITFMCalculatorParametersBackup instances.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    interface ITFMCalculatorParametersBackupFactory
    {
        ITFMCalculatorParametersBackup CreateBackup();
    }
}
