/*
 * Sets a reference amplitude from a C-scan gate data identifier, either without a context id or
 * for one given context id, within the context group passed to SetContextGroup.
 */
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    internal interface IReferenceAmplitudeSetter
    {
        void SetContextGroup(IPhasedArrayConventionalContextGroup contextGroup);

        void SetToReference(CScanDataIdentifier referenceAmplitudeGateDataId);

        void SetToReference(CScanDataIdentifier referenceAmplitudeGateDataId, uint contextId);
    }
}
