/*
 * Returns the predefined command for an action type, or creates a custom command that runs an
 * Action and triggers on a rising edge by default.
 */
using System;

namespace Minoza.BusinessCore.DigitalInput
{
    public interface IDigitalInputCommandFactory
    {
        IDigitalInputCommand GetBuiltinCommand(BuiltinActionType commandAction);

        IDigitalInputCommand CreateCustomCommand(uint commandId, Action action,
            TriggerEventType eventType = TriggerEventType.Rising);
    }
}
