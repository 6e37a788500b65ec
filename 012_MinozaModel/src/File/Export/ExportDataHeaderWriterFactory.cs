/*
 * Creates a new C-scan or B-scan header writer on each call, each with its own header builder and
 * IOStreamWriterFactory, so no state is shared between writers.
 */
using Minoza.Model.Tool.GlobalWrapper;

namespace Minoza.Model.File.Export
{
    internal class ExportDataHeaderWriterFactory : IExportDataHeaderWriterFactory
    {
        public IExportCScanHeaderWriter CreateExportCScanHeaderWriter()
        {
            return new ExportCScanHeaderWriter(new ExportCScanHeaderBuilder(), new IOStreamWriterFactory());
        }

        public IExportBScanHeaderWriter CreateExportBScanHeaderWriter()
        {
            return new ExportBScanHeaderWriter(new ExportBScanHeaderBuilder(), new IOStreamWriterFactory());
        }
    }
}
