using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;

namespace Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer
{
    /// <summary>
    /// Keeps an ultrasound correction type at construction and writes it back on Restore; a
    /// missing property (a formation without A-scan window) has nothing to restore.
    /// </summary>
    internal sealed class UltrasoundCorrectionTypePropertyRestorer : IStateRestorer
    {
        private readonly IValueProperty<UltrasoundCorrectionType> _ultrasoundCorrectionType;
        private readonly UltrasoundCorrectionType _ultrasoundCorrectionTypeToRestore;

        public UltrasoundCorrectionTypePropertyRestorer(IValueProperty<UltrasoundCorrectionType> ultrasoundCorrectionType)
        {
            _ultrasoundCorrectionType = ultrasoundCorrectionType;
            if (_ultrasoundCorrectionType != null)
                _ultrasoundCorrectionTypeToRestore = _ultrasoundCorrectionType.Value;
        }

        public void Restore()
        {
            if (_ultrasoundCorrectionType != null)
                _ultrasoundCorrectionType.Value = _ultrasoundCorrectionTypeToRestore;
        }
    }
}
