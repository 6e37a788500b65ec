/*
 * Sectorial formation: first probe element id, element aperture and a refracted angle range.
 */
namespace Minoza.Domain.Setup.Group
{
    public class Sectorial
    {
        public uint probeFirstElementId { get; set; }
        public int elementAperture { get; set; }
        public BeamRefractedAngles beamRefractedAngles { get; set; }
    }
}
