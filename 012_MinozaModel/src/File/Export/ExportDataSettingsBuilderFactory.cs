/*
 * Creates the C-scan and B-scan export settings builders. Every builder receives the same groups
 * and patch and its own new index axis builder factory.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal class ExportDataSettingsBuilderFactory : IExportDataSettingsBuilderFactory
    {
        private readonly IGroups _groups;
        private readonly Model.Inspection.IPatch _patch;

        public ExportDataSettingsBuilderFactory(IGroups groups, Model.Inspection.IPatch patch)
        {
            _groups = groups;
            _patch = patch;
        }

        public IExportCScanDataSettingsBuilder CreateExportCScanDataSettingsBuilder()
        {
            return new ExportCScanDataSettingsBuilder(_groups, new IndexAxisBuilderFactory(), _patch);
        }

        public IExportBScanDataSettingsBuilder CreateExportBScanDataSettingsBuilder()
        {
            return new ExportBScanDataSettingsBuilder(_groups, new IndexAxisBuilderFactory(), _patch);
        }
    }
}
