/*
 * Matrix helpers for position, direction, scale and yaw-pitch-roll, plus a null guard that reports
 * a missing object as disposed. Globals supplies the forward axis that GetDirection transforms.
 */
using SharpDX;
using System;

namespace DxEngine.Utils
{
    public static class Extensions
    {
        public static Vector3 GetPosition(this Matrix matrix)
        {
            return matrix.TranslationVector;
        }

        public static void SetPosition(ref this Matrix matrix, Vector3 pos)
        {
            matrix.TranslationVector = pos;
        }

        public static Vector3 GetDirection(this Matrix matrix)
        {
            var m = matrix;
            // With translation cleared only rotation and scale remain, so the forward axis is
            // turned but not moved.
            m.TranslationVector = new Vector3(0, 0, 0);

            var res = Vector3.Transform(Globals.Forward, m);
            return new Vector3(res.X, res.Y, res.Z);
        }

        public static void SetScale(ref this Matrix matrix, Vector3 scale)
        {
            // Writes only the diagonal cells; every other cell, including any rotation terms, is
            // left as it is.
            matrix.M11 = scale.X;
            matrix.M22 = scale.Y;
            matrix.M33 = scale.Z;
        }

        public static Vector3 GetYawPitchRoll(this Matrix matrix)
        {
            float yaw, pitch, roll;
            var m = matrix;

            // For the identity matrix M32 is 0, so pitch is 0, roll is atan2(0,1)=0 and yaw
            // atan2(0,1)=0. When cos(pitch) is near zero (pitch near ±90°), yaw and roll cannot be
            // told apart, so yaw is set to 0 and the rotation goes into roll.
            pitch = (float)Math.Asin(-m.M32);
            if (Math.Cos(pitch) > 0.001)
            {
                roll = (float)Math.Atan2(m.M12, m.M22);
                yaw = (float)Math.Atan2(m.M31, m.M33);
            }
            else
            {
                roll = (float)Math.Atan2(-m.M21, m.M11);
                yaw = 0;
            }

            return new Vector3(yaw, pitch, roll);
        }

        /// <summary>
        /// Returns the object, or throws ObjectDisposedException when it is gone (null after its
        /// owner was disposed).
        /// </summary>
        public static T GetOrThrow<T>(this T obj) where T : class
        {
            if (obj == null)
                throw new ObjectDisposedException(typeof(T).Name);
            return obj;
        }
    }

    internal static class Globals
    {
        public static Vector3 Forward
        {
            get { return Vector3.UnitZ; }
        }

        public static Vector3 Up
        {
            get { return new Vector3(0, -1, 0); }
        }
    }
}
