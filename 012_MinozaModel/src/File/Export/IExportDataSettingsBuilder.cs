/*
 * Creates export settings of a type derived from ExportDataSettings and fills in the scan axis,
 * the index axis and the data-layer context pairs. Each Initialize method takes a settings object
 * such as the one CreateSettings returns.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal interface IExportDataSettingsBuilder<TSettings> where TSettings : ExportDataSettings
    {
        TSettings CreateSettings(string exportLocation, string dataFileName, System.DateTime dataFileDate, int amplitudeMultiplier);
        void InitializeScanAxis(TSettings settings);
        void InitializeIndexAxis(TSettings settings);
        void InitializeDataLayerContextIdPair(TSettings exportSettings);
    }
}
