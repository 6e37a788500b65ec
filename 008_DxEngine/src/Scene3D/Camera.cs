/*
 * Camera that, after the base view setup, resets the view rotation quaternion to identity.
 */
using DxEngine.Direct3D;
using SharpDX;

namespace DxEngine.Scene3D
{
    public class Camera : BaseCamera
    {
        public override void SetViewParams(Vector3 eye, Vector3 lookAt, Vector3 vUp)
        {
            base.SetViewParams(eye, lookAt, vUp);

            // init the quaternion
            this.ViewRotQuat = Quaternion.Identity;
        }
    }
}
