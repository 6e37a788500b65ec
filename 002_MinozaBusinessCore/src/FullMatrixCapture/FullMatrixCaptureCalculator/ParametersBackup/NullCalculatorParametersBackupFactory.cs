/*
 * Backup factory that produces nothing: CreateBackup returns null, so callers must handle a
 * missing backup.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{

    internal class NullCalculatorParametersBackupFactory : ITFMCalculatorParametersBackupFactory
    {
        public ITFMCalculatorParametersBackup CreateBackup() => null;
    }
}
