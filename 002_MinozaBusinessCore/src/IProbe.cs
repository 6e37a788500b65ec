using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// A probe is the composition of a transmitter and a wedge.
    /// </summary>
    public interface IProbe
    {
        /// <summary>
        /// How the probe is configured.
        /// </summary>
        ProbeConfigurationType ProbeConfigurationType { get; }

        /// <summary>
        /// True when the wedge is part of the probe.
        /// </summary>
        bool IsIntegratedWedge { get; }

        /// <summary>
        /// Transducer that emits the pulse.
        /// </summary>
        ITransducer Pulser { get; }

        /// <summary>
        /// Wedge coupled to the pulser.
        /// </summary>
        IWedge Wedge { get; }

        /// <summary>
        ///  Gets the probe 3D geometry.
        /// </summary>
        ITransformableSolid Shape { get; }

        /// <summary>
        /// Recomputes the probe geometry for the specimen and positioning given.
        /// </summary>
        void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning);
    }
}
