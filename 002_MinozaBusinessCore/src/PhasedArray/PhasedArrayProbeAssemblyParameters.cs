/*
 * Supplies probe-assembly parameters for a phased-array assembly and reports zero pulser and
 * receiver beam offsets. Its constructor runs Initialize after the base constructor has run.
 */
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.PhasedArray
{
    internal sealed class PhasedArrayProbeAssemblyParameters : ProbeAssemblyParametersBase
    {
        public PhasedArrayProbeAssemblyParameters(IProbePositioning pulserPositioning, IProbePositioning receiverPositioning, ISpecimen specimen)
            : base(pulserPositioning, receiverPositioning, specimen)
        {
            Initialize();
        }

        /// <summary>
        /// No beam offset is applied on either side.
        /// </summary>
        protected override double GetPulserBeamOffsetInMeter()
        {
            return 0;
        }

        protected override double GetReceiverBeamOffsetInMeter()
        {
            return 0;
        }
    }
}
