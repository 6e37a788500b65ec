/*
 * Creates B-scan export settings for the group that was selected when the builder was constructed.
 * The path, axis and context-ID steps come from the shared base builder.
 */
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.Model.File.Export
{
    internal class ExportBScanDataSettingsBuilder : ExportDataSettingsBuilder<ExportBScanDataSettings>, IExportBScanDataSettingsBuilder
    {
        public ExportBScanDataSettingsBuilder(IGroups groups, IIndexAxisBuilderFactory indexAxisBuilderFactory, IPatch patch)
            : base(groups, indexAxisBuilderFactory, patch)
        {
        }

        public override ExportBScanDataSettings CreateSettings(string exportLocation, string dataFileName, DateTime dataFileDate, int amplitudeMultiplier)
        {
            // The .txt path gets a timestamp from ExportDataHelper. Soft gain is read from the
            // captured group, and the C-scan settings do not carry it.
            return new ExportBScanDataSettings(
                ExportDataHelper.GetFilePath(exportLocation, dataFileName, ".txt"),
                dataFileName,
                dataFileDate,
                amplitudeMultiplier, CurrentGroup.AmplitudeSettings.SoftGain.Value);
        }
    }
}
