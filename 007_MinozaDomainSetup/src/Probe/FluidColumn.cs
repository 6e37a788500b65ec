/*
 * Fluid column a Probe carries instead of a wedge association: velocity, angles, three offsets,
 * positioning and nominal height.
 */
using Minoza.Domain.Setup.Wedge;

namespace Minoza.Domain.Setup.Probe
{
    public class FluidColumn
    {
        public string name { get; set; }
        public double longitudinalVelocity { get; set; }
        public double wedgeAngle { get; set; }
        public double roofAngle { get; set; }
        public double squintAngle { get; set; }
        public double primaryOffset { get; set; }
        public double secondaryOffset { get; set; }
        public double tertiaryOffset { get; set; }
        /// <summary>
        /// Its Position type comes from the Wedge namespace imported above.
        /// </summary>
        public Position positioning { get; set; }
        public double nominalHeight { get; set; }
    }
}
