/*
 * An observable read-only list of internal gates that also finds a single gate by its GateID.
 */
using BaseUtil.Net.Collections;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    internal interface IGateCollection : IObservableReadOnlyList<IInternalGate>
    {
        IInternalGate GetGate(GateID gateId);
    }
}
