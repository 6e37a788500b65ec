/*
 * A single-element connector that can also reset an unknown editable probe to its defaults for a
 * given probe assembly, inspection technique and configuration type.
 */
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology.SingleElement
{
    internal interface IInternalSingleElementConnector : IInternalConnectorBase, IConnector
    {
        void ResetUnknownEditableProbeToDefault(ProbeAssemblyIdentifier probeAssemblyIdentifier ,InspectionTechnique inspectionTechnique, ProbeConfigurationType probeConfigurationType);
    }
}
