/*
 * Callback signature raised when a gate is enabled or disabled, given the gate's id.
 */
namespace Minoza.BusinessCore
{
    public delegate void GatesEnabledChangedHandler(uint gateId, bool isEnabled);
}
