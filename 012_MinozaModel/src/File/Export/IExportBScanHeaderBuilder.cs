/*
 * Builds B-scan export header fields as strings, adding B-scan type, ultrasound range, digitizing
 * frequencies and amplitude fields to the shared IExportHeaderBuilder fields. Initialize is the
 * only member that receives a group and export settings.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal interface IExportBScanHeaderBuilder : IExportHeaderBuilder
    {
        void Initialize(IGroup group, ExportBScanDataSettings exportSettings);
        string GetBScanType();
        string GetUSoundStart();
        string GetUSoundQty();
        string GetNetDigitizingFrequencyHertz();
        string GetNetDigitizingFrequencyTime();
        string GetEffectiveDigitizingFrequencyHertz();
        string GetAmplitudeMinimum();
        string GetAmplitudeMaximum();
        string GetAmplitudeScale();
        string GetAmplitudeUnit();
        string GetUltrasoundHeader();
    }
}
