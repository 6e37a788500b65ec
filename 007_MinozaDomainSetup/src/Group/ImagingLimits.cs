/*
 * Imaging range: min, max and resolution as doubles.
 */
namespace Minoza.Domain.Setup.Group
{
    public class ImagingLimits
    {
        public double min { get; set; }
        public double max { get; set; }
        public double resolution { get; set; }
    }
}
