using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    /// <summary>
    /// The model gates of a group, in order; a gate is found by its identifier (I is 0, A is 1,
    /// B is 2).
    /// </summary>
    internal sealed class GateCollection : LocalObservableList<Gate>, IGateCollection
    {
        IInternalGate IReadOnlyList<IInternalGate>.this[int index] => this[index];

        /// <summary>
        /// Null when the group has no gate with that identifier.
        /// </summary>
        public IInternalGate GetGate(GateID gateId)
        {
            return this.FirstOrDefault<Gate>(gate => gate.ID == (uint)gateId);
        }

        IEnumerator<IInternalGate> IEnumerable<IInternalGate>.GetEnumerator()
        {
            return this.Select<Gate, IInternalGate>(gate => gate).GetEnumerator();
        }
    }
}
