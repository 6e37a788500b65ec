/*
 * Angle range given by start, stop and step values.
 */
namespace Minoza.Domain.Setup.Group
{
    public class BeamRefractedAngles
    {
        public double start { get; set; }
        public double stop { get; set; }
        public double step { get; set; }
    }
}
