/*
 * A C-scan settings builder that adds gate information from a C-scan data source and a position
 * converter.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal interface IExportCScanDataSettingsBuilder : IExportDataSettingsBuilder<ExportCScanDataSettings>
    {
        void InitializeGatesInfo(ExportCScanDataSettings settings, CScanDataSource cscanDataSource);
        void InitializePositionConverter(ExportCScanDataSettings exportSettings);
    }
}
