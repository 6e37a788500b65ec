/*
 * Describes a probe assembly pairing a pulser with a receiver through bounded separation, skew,
 * index offset and scan offset values, plus a positioning and connector identifier for each side.
 * Geometry, specimen changes and index positioning are refreshed through explicit calls.
 */
using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// This interface describes the parameters of a Pitch-Catch Probe Assembly
    /// </summary>
    public interface IPitchCatchProbeAssembly
    {
        IBoundedValue<double> ProbeCenterSeparation { get; }
        IBoundedValue<double> Skew { get; }
        IBoundedValue<double> IndexOffset { get; }
        IBoundedValue<double> ScanOffset { get; }

        IProbePositioning PulserPositioning { get; }
        IProbePositioning ReceiverPositioning { get; }

        ConnectorIdentifier PulserConnectorId { get; }
        ConnectorIdentifier ReceiverConnectorId { get; }

        /// <summary>
        /// Reports whether the given connector identifier matches one of the assembly's connectors.
        /// </summary>
        bool HasMatchingConnectorId(ConnectorIdentifier connectorIdentifier);
        void UpdateGeometry();
        void ChangeSpecimen(Specimen.Specimen specimen);
        void UpdateIndexProbePositioning();
        bool CanFlipSkew();
    }
}
