/*
 * Builds an IX3File, by default an extensible file with the next NDE feature turned off.
 */
namespace Minoza.FileAccess.X3File
{
    public interface IX3FileFactory
    {
        IX3File Create(FileType type = FileType.ExtensibleFile, bool nextNDEFeature = false);
    }
}
