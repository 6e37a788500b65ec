using System;

namespace Minoza.BusinessCore.DigitalInput
{
    /// <summary>
    /// Provides digital input commands
    /// </summary>
	public interface IDigitalInputCommandFactory
	{
        /// <summary>
        /// Gets the builtin command matching the given action
        /// </summary>
		IDigitalInputCommand GetBuiltinCommand(BuiltinActionType commandAction);

        /// <summary>
        /// Creates a custom command executing the given action on the given trigger event
        /// </summary>
		IDigitalInputCommand CreateCustomCommand(uint commandId, Action action, TriggerEventType eventType = TriggerEventType.Rising);
	}
}
