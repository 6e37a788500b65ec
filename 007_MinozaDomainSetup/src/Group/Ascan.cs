/*
 * Pairs amplitude and status data; the velocity and two angle values are nullable and stay null
 * unless set.
 */
namespace Minoza.Domain.Setup.Group
{
    public class Ascan
    {
        public Amplitude amplitude { get; set; }
        public Status status { get; set; }
        public double? velocity { get; set; }
        public double? skewAngle { get; set; }
        public double? refractedAngle { get; set; }
    }
}
