/*
 * Callback that gets a message string and returns a yes-or-no decision.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public delegate bool CanConfigureOnInvalidEquipmentDetectedHandler(string message);
}
