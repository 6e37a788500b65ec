/*
 * Storage choice between All and CScan; All is value 0 and so the default.
 */
namespace Minoza.Model.Data
{
    public enum DataStorageType
    {
        All,
        CScan,
    }
}
