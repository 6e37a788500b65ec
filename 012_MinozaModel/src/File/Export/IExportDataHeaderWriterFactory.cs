/*
 * Creates the C-scan and B-scan export header writers.
 */
namespace Minoza.Model.File.Export
{
    internal interface IExportDataHeaderWriterFactory
    {
        IExportCScanHeaderWriter CreateExportCScanHeaderWriter();
        IExportBScanHeaderWriter CreateExportBScanHeaderWriter();
    }
}
