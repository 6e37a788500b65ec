/*
 * Updates context groups after outside changes: a probe positioning change, and, per probe
 * assembly, TOFD defaults after a PCS change and the default compliance scale factor.
 */
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    public interface IGroupsUpdater
    {
        void UpdateGroupAfterProbePositioningChanged(ProbePositioningChangeEventArgs eventArgs);

        void UpdateTofdDefaultParametersAfterPcsChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        void SetDefaultComplianceScaleFactor(ProbeAssemblyIdentifier probeAssemblyIdentifier);
    }
}
