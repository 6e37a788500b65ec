using SharpDX;

namespace DxEngine.Scene3D
{
    /// <summary>
    /// View and projection of a 3D scene, left-handed as Direct3D draws them (clockwise front
    /// faces).
    /// </summary>
    public class BaseCamera
    {
        public Matrix View { get; private set; } = Matrix.Identity;

        public Matrix Projection { get; private set; } = Matrix.Identity;

        /// <summary>
        /// Rotation part of the view, for cameras that turn the view around the target.
        /// </summary>
        public Quaternion ViewRotQuat { get; protected set; } = Quaternion.Identity;

        /// <summary>
        /// Looks from eye at lookAt with +Y up.
        /// </summary>
        public void SetViewParams(Vector3 eye, Vector3 lookAt)
        {
            SetViewParams(eye, lookAt, Vector3.UnitY);
        }

        public virtual void SetViewParams(Vector3 eye, Vector3 lookAt, Vector3 vUp)
        {
            View = Matrix.LookAtLH(eye, lookAt, vUp);
            ViewRotQuat = Quaternion.RotationMatrix(View);
        }

        /// <summary>
        /// Field of view is vertical, in radians; aspect is width over height.
        /// </summary>
        public void SetPerspectiveProjParams(float fieldOfView, float aspectRatio, float nearPlane, float farPlane)
        {
            Projection = Matrix.PerspectiveFovLH(fieldOfView, aspectRatio, nearPlane, farPlane);
        }
    }
}
