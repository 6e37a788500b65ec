using System;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Builds a dual phased-array probe from a pulser transducer, a receiver transducer and a dual
    /// wedge.
    /// </summary>
    public interface IPhasedArrayDualProbeBuilder
    {
        // the transducer builders that will configure the pulser and the receiver
        IPhasedArrayTransducerBuilder PulserBuilder { get; }
        IPhasedArrayTransducerBuilder ReceiverBuilder { get; }
        IPhasedArrayDualWedgeBuilder DualWedgeBuilder { get; }

        /// <summary>
        /// Clears the builder state so it can be initialized again.
        /// </summary>
        void Reset();

        /// <summary>
        /// Initialize the builder with an initial probe. It may be empty,
        /// if you wish to build a new probe. If not, the initial data of the
        /// probe will be copied, and you will be able to modify only what you want.
        /// </summary>
        /// <param name="probe">the initial probe</param>
        /// <exception cref="ArgumentNullException">Thrown if one of the parameter is null</exception>
        void Initialize(IPhasedArrayProbe probe);

        /// <summary>
        /// Initialize the builder with the two transducers and wedge.
        /// </summary>
        /// <param name="pulser">The pulser transducer</param>
        /// <param name="receiver">The receiver transducer</param>
        /// <param name="wedge">The dual wedge</param>
        void Initialize(IPhasedArrayTransducer pulser, IPhasedArrayTransducer receiver, IPhasedArrayDualWedge wedge);

        /// <summary>
        /// Build and return the result probe from the builder
        /// </summary>
        PhasedArrayProbe BuildResult();
    }
}
