/*
 * Exposes the Direct3D 11.1 device and the camera a 3D scene works with.
 */
using DxEngine.Direct3D;
using SharpDX.Direct3D11;

namespace DxEngine.Scene3D
{
    public interface IScene3D
    {
        Device1 D3DDevice { get; }

        BaseCamera Camera { get; }
    }
}
