/*
 * Extends the C-scan gate accessor so that a gate selection can be restored from a by-context
 * flag, a context id and a gate id.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate
{
    internal interface IInternalCscanGateAccessor : ICScanGateAccessor
    {
        void RestoreGateSelection(bool areGatesByContext, uint selectedContextId, GateID selectedGateId);
    }
}
