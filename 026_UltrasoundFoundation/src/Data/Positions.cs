/*
 * Holds nine float measures for one sample, with its marshalled size and value equality over every
 * field.
 */
using System;
using System.Runtime.InteropServices;

namespace UltrasoundFoundation.Data
{
    [Serializable]
    [Obsolete("Move this elsewhere if you need it.")]
    public struct Positions
    {
        static Positions()
        {
            // Computed once when the type is first used, for callers that size raw buffers by this
            // struct.
            SizeOf = Marshal.SizeOf(typeof(Positions));
        }

        public float SoundPathTime;
        public float HalfPathDistance;
        public float AngleCorrectedDepth;
        public float AngleCorrectedSurface;
        public float Angle;
        public float VolumeDepth;
        public float VolumeScan;
        public float VolumeIndex;
        public float VolumeAngle;

        public static int SizeOf { get; private set; }

        #region interface implementations

        public override int GetHashCode()
        {
            // Each field is truncated to int before the XOR, so values that differ only in their
            // fractional parts, such as 1.2 and 1.9, hash alike; equal structs still hash alike.
            return (int)SoundPathTime ^
                   (int)HalfPathDistance ^
                   (int)AngleCorrectedDepth ^
                   (int)AngleCorrectedSurface ^
                   (int)Angle ^
                   (int)VolumeDepth ^
                   (int)VolumeScan ^
                   (int)VolumeIndex ^
                   (int)VolumeAngle;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            // Any object that is not a boxed Positions, including null, is unequal.
            if (!(obj is Positions))
                return false;

            return Equals((Positions)obj);
        }

        public bool Equals(Positions other)
        {
            // float.Equals is used instead of ==, so two NaN fields count as equal here.
            return SoundPathTime.Equals(other.SoundPathTime) &&
                   HalfPathDistance.Equals(other.HalfPathDistance) &&
                   AngleCorrectedDepth.Equals(other.AngleCorrectedDepth) &&
                   AngleCorrectedSurface.Equals(other.AngleCorrectedSurface) &&
                   Angle.Equals(other.Angle) &&
                   VolumeDepth.Equals(other.VolumeDepth) &&
                   VolumeScan.Equals(other.VolumeScan) &&
                   VolumeIndex.Equals(other.VolumeIndex) &&
                   VolumeAngle.Equals(other.VolumeAngle);
        }
        #endregion
    }
}
