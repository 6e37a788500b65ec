using System.IO;
using Minoza.DataComponent;
using Minoza.FileAccess.LegacyFile;
using Minoza.FileAccess.X3File;
using Minoza.Model.File;

namespace LegacyFileAdapter
{
    public static partial class LegacyFile
    {
        /// <summary>
        /// Reads the preview of a legacy setup or data file from its converted setup; the size is
        /// left for the caller. A file the legacy reader cannot convert throws ConversionException.
        /// </summary>
        public static FilePreviewInfo GetPreviewInfo(string fileName)
        {
            var result = OpenSetupFixedVersion(fileName, false);
            var preview = new X3Preview(result.BusinessSetup.ToBusinessSetup(), result.ModelSetup.ToModelSetup());

            return new FilePreviewInfo
            {
                FileName = Path.GetFileName(fileName),
                SaveDateTime = preview.SaveDateTime,
                Version = preview.Version,
                Module = preview.Module,
                Notes = preview.Notes,
                Header = preview.Header,
                ChannelQuantity = preview.ChannelQuantity,
                Latitude = preview.Latitude,
                Longitude = preview.Longitude
            };
        }

        /// <summary>
        /// Converts a legacy data file into a new extensible file: its setup (with calibration)
        /// first, then its scan data. On an error code nothing more is written; the result
        /// carries the setup and the adjustments otherwise.
        /// </summary>
        public static LegacyFileOpenResult ConvertDataFile(string sourceFileName, string destinationFileName)
        {
            var openResult = InternalOpenSetup(sourceFileName, true);
            if (openResult.ErrorCode != null)
                return openResult;

            using (var x3File = new X3File(FileType.ExtensibleFile))
            {
                x3File.Create(destinationFileName, FileMode.Create, RawCycleDataPlacementType.Positional);
                x3File.WriteSetup(openResult.Setup);
                try
                {
                    X3FileWriter.WriteData(sourceFileName, x3File, openResult.Setup);
                }
                catch (ConversionException exception)
                {
                    openResult.ErrorCode = exception.GetErrorCode();
                    openResult.ErrorMessage = exception.Message;
                }
                x3File.SaveAndClose();
            }

            return openResult;
        }

        /// <summary>
        /// Opens the legacy file through the legacy reader, which fits it to the one setup version
        /// it converts from.
        /// </summary>
        private static LegacySetupFile OpenSetupFixedVersion(string fileName, bool isCalibrationNeeded)
        {
            return ConversionTools.OpenSetup(ConversionTools.ToWString(fileName), isCalibrationNeeded);
        }
    }
}
