/*
 * Weld groove profile: V-shaped or U-shaped.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum WeldType
    {
        VShape,
        UShape
    }
}
