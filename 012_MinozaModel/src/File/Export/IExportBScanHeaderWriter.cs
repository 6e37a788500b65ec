/*
 * Writes a B-scan export header from the same arguments that IExportBScanHeaderBuilder.Initialize
 * takes.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal interface IExportBScanHeaderWriter
    {
        void WriteHeader(IGroup group, ExportBScanDataSettings exportSettings);
    }
}
