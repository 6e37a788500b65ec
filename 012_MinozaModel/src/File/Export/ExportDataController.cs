/*
 * Public entry point for exporting the selected group's C-scan or B-scan data as text. For each
 * kind, a caller first creates the settings, then writes the header, then exports the data,
 * passing the same settings object through all three calls. Settings builders and header writers
 * are made fresh by injected factories, and the data itself is written by the file access. The
 * C-scan calls share state: the data source index chosen at creation is reused when the header is
 * written.
 */
using System;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.File;

namespace Minoza.Model.File.Export
{
    public class ExportDataController : IExportDataController
    {
        private readonly IGroups _groups;
        private readonly IFileAccess _fileAccess;
        private readonly IExportDataSettingsBuilderFactory _exportDataSettingsBuilderFactory;
        private readonly IExportDataHeaderWriterFactory _exportDataHeaderWriterFactory;
        /// <summary>
        /// Set by CreateExportCScanDataSettings and read by WriteExportCScanHeader, so the header
        /// uses the data source chosen at creation. If the header is written before any settings
        /// are created, index 0 is used.
        /// </summary>
        int _dataSourceIndex;

        /// <summary>
        /// The public constructor wires in the default factories, and the internal one accepts
        /// other factories.
        /// </summary>
        public ExportDataController(IGroups groups, IFileAccess fileAccess, IPatch patch)
            : this(
                groups, fileAccess, 
                new ExportDataSettingsBuilderFactory(groups, patch),
                new ExportDataHeaderWriterFactory())
        {
            _groups = groups;
            _fileAccess = fileAccess;
        }
        internal ExportDataController(
            IGroups groups, IFileAccess fileAccess,
            IExportDataSettingsBuilderFactory exportDataSettingsBuilderFactory,
            IExportDataHeaderWriterFactory exportDataHeaderWriterFactory)
        {
            _groups = groups;
            _fileAccess = fileAccess;
            _exportDataSettingsBuilderFactory = exportDataSettingsBuilderFactory;
            _exportDataHeaderWriterFactory = exportDataHeaderWriterFactory;
        }

        public ExportCScanDataSettings CreateExportCScanDataSettings(
            string exportLocation, string dataFileSaveName, DateTime dataFileSaveDate,
            int amplitudeMultiplier, int dataSourceIndex)
        {
            _dataSourceIndex = dataSourceIndex;
            var cscanDataSource = _groups.CurrentSelection.Value.CScanDataSources[_dataSourceIndex].Value;

            // A new builder is made on each call, and its base constructor captures the group
            // selected at this moment.
            IExportCScanDataSettingsBuilder builder =
                _exportDataSettingsBuilderFactory.CreateExportCScanDataSettingsBuilder();
            var exportCScanDataSettings = builder.CreateSettings(exportLocation, dataFileSaveName, dataFileSaveDate, amplitudeMultiplier);

            builder.InitializeScanAxis(exportCScanDataSettings);    // We need scan axis to init the index axis
            builder.InitializeIndexAxis(exportCScanDataSettings);
            builder.InitializeGatesInfo(exportCScanDataSettings, cscanDataSource);
            // This must run before the position converter, which keys its delays and angles on
            // FirstContextId from these settings.
            builder.InitializeDataLayerContextIdPair(exportCScanDataSettings);
            builder.InitializePositionConverter(exportCScanDataSettings);

            return exportCScanDataSettings;
        }

        public void WriteExportCScanHeader(ExportCScanDataSettings exportSettings)
        {
            // The selection is read again here. If it changed after the settings were created, the
            // header describes a different group from the one the settings were built for.
            var group = _groups.CurrentSelection.Value;
            var cscanDataSource = group.CScanDataSources[_dataSourceIndex].Value;
            var cscanHeaderWriter = _exportDataHeaderWriterFactory.CreateExportCScanHeaderWriter();

            cscanHeaderWriter.WriteHeader(group, cscanDataSource, exportSettings);
        }

        public void ExportCScanData(ExportCScanDataSettings exportSettings)
        {
            _fileAccess.ExportCScanData(exportSettings);
        }


        public ExportBScanDataSettings CreateExportBScanDataSettings(string exportLocation, string dataFileSaveName,
            DateTime dataFileSaveDate, int amplitudeMultiplier)
        {
            // The B-scan path has no gates and no position converter; it stops after the
            // context-ID pair.
            IExportBScanDataSettingsBuilder builder =
                _exportDataSettingsBuilderFactory.CreateExportBScanDataSettingsBuilder();

            var exportBScanDataSettings = 
                builder.CreateSettings(
                    exportLocation, dataFileSaveName,
                    dataFileSaveDate, amplitudeMultiplier);

            builder.InitializeScanAxis(exportBScanDataSettings);    // We need scan axis to init the index axis
            builder.InitializeIndexAxis(exportBScanDataSettings);
            builder.InitializeDataLayerContextIdPair(exportBScanDataSettings);

            return exportBScanDataSettings;
        }

        public void WriteExportBScanHeader(ExportBScanDataSettings exportSettings)
        {
            var group = _groups.CurrentSelection.Value;
            var bscanHeaderWriter = _exportDataHeaderWriterFactory.CreateExportBScanHeaderWriter();

            bscanHeaderWriter.WriteHeader(group, exportSettings);
        }
        public void ExportBScanData(ExportBScanDataSettings exportSettings)
        {
            _fileAccess.ExportBScanData(exportSettings);
        }
    }
}
