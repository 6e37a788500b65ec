/*
 * Creates the C-scan and B-scan export settings builders.
 */
namespace Minoza.Model.File.Export
{
    internal interface IExportDataSettingsBuilderFactory
    {
        IExportCScanDataSettingsBuilder CreateExportCScanDataSettingsBuilder();

        IExportBScanDataSettingsBuilder CreateExportBScanDataSettingsBuilder();
    }
}
