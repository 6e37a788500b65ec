/*
 * Reads legacy files for preview, setup or data, where OpenData also takes a temporary file name
 * alongside the source.
 */
using Minoza.Model.File;

namespace Minoza.FileAccess.LegacyFile
{
    public interface ILegacyFileConverter
    {
        FilePreviewInfo GetPreviewInfo(string fileName);
        LegacyFileOpenResult OpenSetup(string fileName);
        LegacyFileOpenResult OpenData(string sourceFileName, string temporaryFileName);
    }
}
