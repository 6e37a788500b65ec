/*
 * Immutable custom digital input command that holds an ID, the callback to run and the
 * TriggerEvent edge that DigitalInputConfig uses to choose the rising or falling signaler.
 */
using System;

namespace Minoza.BusinessCore.DigitalInput
{
    public class DigitalInputCustomCommand : IDigitalInputCommand
    {
        public uint ID { get; }

        public CommandType Type => CommandType.Custom;

        public Action Action { get; }

        public TriggerEventType TriggerEvent { get; }

        public DigitalInputCustomCommand(uint id, Action action, TriggerEventType triggerEvent)
        {
            ID = id;
            Action = action;
            TriggerEvent = triggerEvent;
        }
    }
}
