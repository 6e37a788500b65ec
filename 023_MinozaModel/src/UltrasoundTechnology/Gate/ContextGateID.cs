/*
 * Immutable pair of a numeric context id and a gate id, relying on default struct equality.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate
{
    public readonly struct ContextGateID
    {
        public readonly uint ContextID;
        public readonly GateID GateID;
        public ContextGateID(uint contextId, GateID gateId)
        {
            ContextID = contextId;
            GateID = gateId;
        }
    }
}
