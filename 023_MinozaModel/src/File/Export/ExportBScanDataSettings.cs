/*
 * Export settings for B-scan data: the shared file and amplitude fields from ExportDataSettings
 * plus a soft gain fixed at construction.
 */
using System;

namespace Minoza.Model.File.Export
{
    public class ExportBScanDataSettings : ExportDataSettings
    {
        public double SoftGain { get; }

        public ExportBScanDataSettings(string filePath, string dataFileName, DateTime dataFileDate, int amplitudeMultiplier, double softGain)
            : base(filePath, dataFileName, dataFileDate, amplitudeMultiplier)
        {
            SoftGain = softGain;
        }
    }
}
