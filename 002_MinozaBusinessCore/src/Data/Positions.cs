using System;
using System.Runtime.InteropServices;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Structure containing all the positions of a data point for a specific output.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct Positions
    {
        /// <summary>
        /// The sound path time position of the data point.
        /// </summary>
        [FieldOffset(0)]
        public float SoundPathTime;
        /// <summary>
        /// The half path distance position of the data point.
        /// </summary>
        [FieldOffset(4)]
        public float HalfPathDistance;
        /// <summary>
        /// The angle corrected depth position of the data point.
        /// </summary>
        [FieldOffset(8)]
        public float AngleCorrectedDepth;
        /// <summary>
        /// The angle corrected surface position of the data point.
        /// </summary>
        [FieldOffset(12)]
        public float AngleCorrectedSurface;
        /// <summary>
        /// The angle position of the data point.
        /// </summary>
        [FieldOffset(16)]
        public float Angle;
        /// <summary>
        /// The volume depth position of the data point.
        /// </summary>
        [FieldOffset(20)]
        public float VolumeDepth;
        /// <summary>
        /// The volume scan position of the data point.
        /// </summary>
        [FieldOffset(24)]
        public float VolumeScan;
        /// <summary>
        /// The volume index position of the data point.
        /// </summary>
        [FieldOffset(28)]
        public float VolumeIndex;
        /// <summary>
        /// The volume angle position of the data point.
        /// </summary>
        [FieldOffset(32)]
        public float VolumeAngle;

		/// <summary>
		/// XOR of the field hashes is consistent with Equals, but equal values in two fields cancel
		/// out.
		/// </summary>
		public override int GetHashCode()
		{
			return this.SoundPathTime.GetHashCode() ^
				this.HalfPathDistance.GetHashCode() ^
				this.AngleCorrectedDepth.GetHashCode() ^
				this.AngleCorrectedSurface.GetHashCode() ^
				this.Angle.GetHashCode() ^
				this.VolumeDepth.GetHashCode() ^
				this.VolumeScan.GetHashCode() ^
				this.VolumeIndex.GetHashCode() ^
				this.VolumeAngle.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			// ReferenceEquals on a struct boxes this, so it is always false and the type check
			// decides.
			return ReferenceEquals(this, obj) || (obj is Positions && this.Equals((Positions)obj));
		}

		public bool Equals(Positions other)
		{
			// float.Equals treats NaN as equal to NaN, unlike ==.
			return SoundPathTime.Equals(other.SoundPathTime)
				&& HalfPathDistance.Equals(other.HalfPathDistance)
				&& AngleCorrectedDepth.Equals(other.AngleCorrectedDepth)
				&& AngleCorrectedSurface.Equals(other.AngleCorrectedSurface)
				&& Angle.Equals(other.Angle)
				&& VolumeDepth.Equals(other.VolumeDepth)
				&& VolumeScan.Equals(other.VolumeScan)
				&& VolumeIndex.Equals(other.VolumeIndex)
				&& VolumeAngle.Equals(other.VolumeAngle);
		}
	}
}
