/*
 * Per-beam encoding values: a velocity, skew and refracted angles, and offsets for the u
 * coordinate, the v coordinate and ultrasound.
 */
namespace Minoza.Domain.Setup.DataEncoding
{
    public class DataBeam
    {
        public double velocity { get; set; }
        public double skewAngle { get; set; }
        public double refractedAngle { get; set; }
        public double uCoordinateOffset { get; set; }
        public double vCoordinateOffset { get; set; }
        public double ultrasoundOffset { get; set; }
    }
}
