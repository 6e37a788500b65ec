/*
 * Describes a conventional probe as a pulser transducer, a wedge and a solid shape. It also
 * carries a configuration type and an integrated-wedge flag, and supports equality with other
 * probes.
 */
using System;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalProbe : IEquatable<IConventionalProbe>
    {
        ProbeConfigurationType ProbeConfigurationType { get; }
        bool IsIntegratedWedge { get; }

        IConventionalTransducer Pulser { get; }
        IConventionalWedge Wedge { get; }
        ITransformableSolid Shape { get; }

        /// <summary>
        /// Takes both the specimen and the probe positioning, so the resulting geometry depends on
        /// each of them.
        /// </summary>
        void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning);
    }
}
