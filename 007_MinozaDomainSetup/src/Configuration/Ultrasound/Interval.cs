/*
 * Numeric range described by minimum and maximum bounds plus a resolution value.
 */
namespace Minoza.Domain.Setup.Configuration.Ultrasound
{
    public class Interval
    {
        public double minimum { get; set; }
        public double resolution { get; set; }
        public double maximum { get; set; }
    }
}
