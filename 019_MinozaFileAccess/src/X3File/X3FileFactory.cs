/*
 * Creates X3File instances through the IX3FileFactory interface, defaulting to ExtensibleFile with
 * nextNDEFeature off.
 */
namespace Minoza.FileAccess.X3File
{
    public class X3FileFactory : IX3FileFactory
    {
        public IX3File Create(FileType type = FileType.ExtensibleFile, bool nextNDEFeature = false)
        {
            return new X3File(type, nextNDEFeature);
        }      
    }
}
