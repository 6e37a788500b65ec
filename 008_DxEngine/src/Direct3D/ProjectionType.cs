/*
 * Selects between orthographic and perspective camera projection.
 */
namespace DxEngine.Direct3D
{
    public enum ProjectionType
    {
        Orthographic,
        Perspective
    }
}
