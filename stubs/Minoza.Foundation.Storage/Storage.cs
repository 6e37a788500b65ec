// Stand-in for the maker's storage library (Minoza.Foundation.Storage): the storage contracts the
// model names. The model only passes them on, so they carry no members yet.
namespace Minoza.Foundation.Storage
{
    /// <summary>
    /// A place where files are stored (a drive or a folder).
    /// </summary>
    public interface IStorageLocation
    {
    }

    /// <summary>
    /// Gives the next file name in a series.
    /// </summary>
    public interface INameGenerator
    {
    }
}
