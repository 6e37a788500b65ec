using System;

namespace Minoza.Model.File.Export
{
    /// <summary>
    /// Exports the C-scan or B-scan data of the current group to a text file: the settings are
    /// made first, then the header is written, then the data.
    /// </summary>
    public interface IExportDataController
    {
        ExportCScanDataSettings CreateExportCScanDataSettings(string exportLocation, string dataFileSaveName,
            DateTime dataFileSaveDate, int amplitudeMultiplier, int dataSourceIndex);

        void WriteExportCScanHeader(ExportCScanDataSettings exportSettings);

        void ExportCScanData(ExportCScanDataSettings exportSettings);

        ExportBScanDataSettings CreateExportBScanDataSettings(string exportLocation, string dataFileSaveName,
            DateTime dataFileSaveDate, int amplitudeMultiplier);

        void WriteExportBScanHeader(ExportBScanDataSettings exportSettings);

        void ExportBScanData(ExportBScanDataSettings exportSettings);
    }
}
