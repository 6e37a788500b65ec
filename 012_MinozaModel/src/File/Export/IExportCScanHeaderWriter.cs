/*
 * Writes a C-scan export header from the same three arguments that
 * IExportCScanHeaderBuilder.Initialize takes.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal interface IExportCScanHeaderWriter
    {
        void WriteHeader(IGroup group, CScanDataSource cscanDataSource, ExportCScanDataSettings exportSettings);
    }
}
