/*
 * Linear formation: first and last probe element ids, element step and aperture, and one refracted
 * angle.
 */
namespace Minoza.Domain.Setup.Group
{
    public class Linear
    {
        public uint probeFirstElementId { get; set; }
        public uint probeLastElementId { get; set; }
        public double elementStep { get; set; }
        public int elementAperture { get; set; }
        public double beamRefractedAngle { get; set; }
    }
}
