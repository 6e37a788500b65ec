/*
 * Chooses whether 2D geometry is outlined (drawn) or filled.
 */
namespace DxEngine.Scene2D
{
    public enum GeometryRenderType
    {
        Draw,
        Fill
    }
}
