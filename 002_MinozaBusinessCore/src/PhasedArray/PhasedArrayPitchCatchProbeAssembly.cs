/*
 * Pairs a pulser and a receiver phased-array probe with their positionings and a specimen. The
 * base class receives the positionings and specimen, this class stores the probes, and then
 * Initialize runs. Both beam offsets are fixed at zero.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using Mechanical;
    using Minoza.BusinessCore.Specimen;

    internal sealed class PhasedArrayPitchCatchProbeAssembly : PitchCatchProbeAssemblyBase, IPhasedArrayPitchCatchProbeAssembly
    {
        public IPhasedArrayProbe PulserProbe { get; set; }

        public IPhasedArrayProbe ReceiverProbe { get; set; }

        public PhasedArrayPitchCatchProbeAssembly(IPhasedArrayProbe pulser, IPhasedArrayProbe receiver, IProbePositioning pulserPositioning, IProbePositioning receiverPositioning, ISpecimen specimen) 
            : base(pulserPositioning, receiverPositioning, specimen)
        {
            PulserProbe = pulser;
            ReceiverProbe = receiver;
            // Called last, after the base constructor has run and both probes are assigned.
            Initialize();
        }

        protected override double GetPulserBeamOffsetInMeter()
        {
            return 0.0;
        }

        protected override double GetReceiverBeamOffsetInMeter()
        {
            return 0.0;
        }
    }
}
