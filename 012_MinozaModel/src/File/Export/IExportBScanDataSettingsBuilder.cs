namespace Minoza.Model.File.Export
{
    /// <summary>
    /// B-scan settings builder; a B-scan export has no gate or position converter step.
    /// </summary>
    internal interface IExportBScanDataSettingsBuilder : IExportDataSettingsBuilder<ExportBScanDataSettings>
    {
    }
}
