/*
 * Selects the container format an IX3FileFactory creates: an extensible file or HDF5.
 */
namespace Minoza.FileAccess.X3File
{
    public enum FileType
    {
        ExtensibleFile,
        Hdf5,
    }
}
