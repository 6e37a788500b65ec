/*
 * Storage mode for Dataset; an unset field reads as Independent.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum StorageMode
    {
        Independent,
        Sparse,
        Full
    }
}
