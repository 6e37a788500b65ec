using System;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Specify parameter to generate conventional, sectorial and linear <see cref="BeamConfiguration"/>
    /// </summary>
    public interface ICommonBeamGenerationParameters : IDisposable
    {
        /// <summary>
        /// Gets the type of the beam formation.
        /// </summary>
        FormationType BeamFormationType { get; }

        /// <summary>
        /// Gets or sets the velocity.
        /// </summary>
        Specimen.IVelocity Velocity { get; set; }

        /// <summary>
        /// Gets or sets the specimen.
        /// </summary>
        Specimen.ISpecimen Specimen { get; set; }

        /// <summary>
        /// Gets the probe.
        /// </summary>
        IProbe Probe { get; }

        /// <summary>
        /// Gets or sets the probe positioning
        /// </summary>
        IProbePositioning ProbePositioning { get; set; }
    }
}
