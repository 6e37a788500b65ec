/*
 * Exposes the static LegacyFile operations through the ILegacyFileConverter interface, so callers
 * can preview a file, open its setup or convert its data through an instance; each method only
 * forwards its arguments unchanged.
 */
using Minoza.FileAccess;
using static Minoza.FileAccess.File;
using Minoza.FileAccess.LegacyFile;
using Minoza.Model.File;
using RFileOpenResult = Minoza.FileAccess.LegacyFile.LegacyFileOpenResult;

namespace LegacyFileAdapter
{
    public sealed class LegacyFileConverter : ILegacyFileConverter
    {
        public FilePreviewInfo GetPreviewInfo(string fileName)
        {
            return LegacyFile.GetPreviewInfo(fileName);
        }

        public LegacyFileOpenResult OpenSetup(string fileName)
        {
            return LegacyFile.OpenSetup(fileName);
        }

        public LegacyFileOpenResult OpenData(string sourceFileName, string temporaryFileName)
        {
            return LegacyFile.ConvertDataFile(sourceFileName, temporaryFileName);
        }
    }
}
