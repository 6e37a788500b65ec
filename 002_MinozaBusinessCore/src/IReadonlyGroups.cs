/*
 * Observable read-only list of context groups. It can also report whether a DGS-calibrated group
 * exists for one probe assembly identifier or for a set of them.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using Minoza.Model.UltrasoundTechnology;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Readonly observable context group enumerator.
    /// </summary>
    public interface IReadonlyGroups : IObservableReadOnlyList<IContextGroup>
    {
        bool HasDgsCalibratedGroup(ProbeAssemblyIdentifier probeAssemblyIdentifier);
        bool HasDgsCalibratedGroup(IEnumerable<ProbeAssemblyIdentifier> connectorIdentifiers);
    }
}
