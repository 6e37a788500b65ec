using System;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// The structure containing position of a C-Scan point.
    /// The unit of measurement of each coordinate, is defined in the <see cref="Measurement "/>.
    /// </summary>
    public struct Positions
    {
        /// <summary>
        /// Defines the elapsed time between the laser bang and the echo detection (in seconds)
        /// </summary>
        public float SoundPathTime;
        
        /// <summary>
        /// Defines the distance traveled by the Ultrasonic wave in the part (in millimeters or inches), all angles combined
        /// </summary>
        public float HalfPathDistance;

        /// <summary>
        /// Defines the distance traveled by the Ultrasonic wave in the part with the angle corrected (in millimeters or inches).
        /// </summary>
        public float AngleCorrectedDepth;

        /// <summary>
        /// Defines the distance between the probe front face and the gate position calculated with all considered projection effect (in millimeters or inches).
        /// </summary>
        public float AngleCorrectedSurface;

        /// <summary>
        /// Defines the angle of incidence of the selected position (in degrees).
        /// </summary>
        public float Angle;
        
        /// <summary>
        /// Defines the elapsed time between the laser bang and the echo detection (in microseconds)
        /// </summary>
        public float VolumeDepth;
        
        /// <summary>
        /// Defines the px position of the data on the 2D acquired area. (in millimeters)
        /// </summary>
        public float VolumeScan;

        /// <summary>
        /// Defines the py position of the data on the 2D acquired area. (in millimeters)
        /// </summary>
        public float VolumeIndex;

        /// <summary>
        /// Defines the value of the encoder along the py axe at the time of the bang. (in millimeters)
        /// </summary>
        public float VolumeAngle;

        /// <summary>
        /// Retrieves the hash code of an instance of <see cref="Positions"/>.
        /// </summary>
        /// <returns>The hash code of an instance.</returns>
        public override int GetHashCode()
        {
            // XOR lets equal fields cancel. For example, swapping two field values keeps the same
            // hash, but equality still tells them apart.
            return SoundPathTime.GetHashCode() ^
                   HalfPathDistance.GetHashCode() ^
                   AngleCorrectedDepth.GetHashCode() ^
                   AngleCorrectedSurface.GetHashCode() ^
                   Angle.GetHashCode() ^
                   VolumeDepth.GetHashCode() ^
                   VolumeScan.GetHashCode() ^
                   VolumeIndex.GetHashCode() ^
                   VolumeAngle.GetHashCode();
        }

        /// <summary>
        /// Compare if two objects are the same.
        /// </summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>True if both objects are the same. Otherwise False.</returns>
        public override bool Equals(object obj)
        {
            // On a struct, ReferenceEquals always boxes this, so it is never true and the
            // field-by-field comparison decides.
            return ReferenceEquals(this, obj) || obj is Positions && Equals((Positions) obj);
        }

        /// <summary>
        /// Compare this instance with another instance of <see cref="Positions"/>.
        /// </summary>
        /// <param name="other">Instanced of <see cref="Positions"/> to compare with.</param>
        /// <returns>True if both instances are the same. Otherwise False.</returns>
        public bool Equals(Positions other)
        {
            // float.Equals treats NaN as equal to NaN, so positions holding NaN still compare
            // equal to themselves.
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
    }

}
