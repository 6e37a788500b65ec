/*
 * Pairs two Interval ranges, one for depth and one for index.
 */
namespace Minoza.Domain.Setup.Configuration.Ultrasound
{
    public class ComputationZone
    {
        public Interval depthLimits { get; set; }
        public Interval indexLimits { get; set; }
    }
}
