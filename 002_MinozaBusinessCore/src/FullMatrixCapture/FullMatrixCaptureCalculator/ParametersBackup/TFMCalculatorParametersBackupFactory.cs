/*
 * Builds parameter backups from the one TFM context group supplied at construction.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    internal class TFMCalculatorParametersBackupFactory : ITFMCalculatorParametersBackupFactory
    {
        private readonly TotalFocusingMethodContextGroup _contextGroup;

        public TFMCalculatorParametersBackupFactory(TotalFocusingMethodContextGroup tfmContextGroup)
        {
            _contextGroup = tfmContextGroup;
        }

        public ITFMCalculatorParametersBackup CreateBackup()
        {
            // CalculatorParameters is read on every call, so each backup reflects the group's
            // parameters at that moment rather than at factory creation.
            return new TFMCalculatorParametersBackup(_contextGroup.CalculatorParameters);
        }
    }
}
