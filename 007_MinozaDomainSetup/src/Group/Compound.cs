/*
 * Compound formation: first and last probe element ids, an element aperture, and a refracted angle
 * range.
 */
namespace Minoza.Domain.Setup.Group
{
    public class Compound
    {
        public uint probeFirstElementId { get; set; }
        public uint probeLastElementId { get; set; }
        public int elementAperture { get; set; }
        public BeamRefractedAngles beamRefractedAngles { get; set; }
    }
}
