/*
 * Chooses whether all data is stored or only C-scan data.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum DataStorageType
    {
        All,
        CScan
    }
}
