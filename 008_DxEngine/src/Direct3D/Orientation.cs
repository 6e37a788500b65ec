/*
 * Names the two coordinate-system handedness choices, left and right.
 */
namespace DxEngine.Direct3D
{
    public enum Orientation
    {
        LeftHanded,
        RightHanded
    }
}
