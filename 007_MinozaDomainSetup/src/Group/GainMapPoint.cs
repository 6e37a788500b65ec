/*
 * One gain curve point: a gain value at a position.
 */
namespace Minoza.Domain.Setup.Group
{
    public class GainMapPoint
    {
        public double position { get; set; }
        public double gain { get; set; }
    }
}
