/*
 * Element layout along one axis; PhasedArrayLinear holds one Axis for its primary axis and one for
 * its secondary axis.
 */
namespace Minoza.Domain.Setup.Probe
{
    public class Axis
    {
        public double elementGap { get; set; }
        public int elementQuantity { get; set; }
        public double elementLength { get; set; }
        public double referencePoint { get; set; }
        public double casingLength { get; set; }
    }
}
