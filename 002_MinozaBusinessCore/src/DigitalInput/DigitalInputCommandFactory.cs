/*
 * Creates digital input commands. Builtin commands are cached per action and get IDs 1001 to 1007.
 * Custom commands wrap the caller's action so that each trigger posts it to a
 * SynchronizationContext. All custom commands from one factory share a single busy flag. While any
 * of their actions is running, new triggers of every one of them are dropped, not queued.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Minoza.BusinessCore.DigitalInput
{
    public class DigitalInputCommandFactory : IDigitalInputCommandFactory
    {
        /// <summary>
        /// This inclusive range is kept for builtin IDs, and custom IDs inside it are rejected:
        /// 1500 throws, while 999 or 2000 are accepted.
        /// </summary>
        private const uint ReservedIdMinimum = 1000;
        private const uint ReservedIdMaximum = 1999;
        
        private readonly Dictionary<BuiltinActionType, IDigitalInputCommand> _builtinCommands =
            new Dictionary<BuiltinActionType, IDigitalInputCommand>();
        /// <summary>
        /// When the constructor receives null, a plain SynchronizationContext is used instead, and
        /// its Post queues the work to the thread pool.
        /// </summary>
        private readonly SynchronizationContext _actionContext;

        // Use an int instead of a bool to be compatible with Interlocked
        private int _customCommandExecuting;

        public DigitalInputCommandFactory(SynchronizationContext actionContext)
        {
            if (actionContext == null)
            {
                actionContext = new SynchronizationContext();
            }
            _actionContext = actionContext;
        }

        public IDigitalInputCommand GetBuiltinCommand(BuiltinActionType commandAction)
        {
            // Because of the cache, repeated requests for one action return the same instance with
            // the same ID.
            if (!_builtinCommands.TryGetValue(commandAction, out IDigitalInputCommand command))
            {
                command = new DigitalInputBuiltinCommand(GetIdForAction(commandAction), commandAction);
                _builtinCommands.Add(commandAction, command);
            }
            return command;
        }

        public IDigitalInputCommand CreateCustomCommand(uint commandId, Action action, TriggerEventType eventType = TriggerEventType.Rising)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (commandId >= ReservedIdMinimum && commandId <= ReservedIdMaximum)
            {
                throw new ArgumentException($"Invalid ID {commandId}, IDs in range [{ReservedIdMinimum}-{ReservedIdMaximum}] are reserved for builtin command");
            }

            return new DigitalInputCustomCommand(commandId, () =>
            {
                // Post the action on the SynchronizationContext and skip
                // new triggers while a previous action is still executing.
                if (Interlocked.Exchange(ref _customCommandExecuting, 1) == 0)
                {
                    // Interlocked.Exchange sets the flag and returns the old value in one atomic
                    // step, so only a trigger that sees 0 posts the action. The finally block
                    // clears the flag even if the action throws; without it every later trigger
                    // would be ignored.
                    _actionContext.Post(_ =>
                    {
                        try
                        {
                            action();
                        }
                        finally
                        {
                            Interlocked.Exchange(ref _customCommandExecuting, 0);
                        }
                    }, null);
                }
            }, eventType);
        }

        private static uint GetIdForAction(BuiltinActionType commandAction)
        {
            uint id;
            switch (commandAction)
            {
                case BuiltinActionType.EnableAcquisition:
                    id = 1;
                    break;
                case BuiltinActionType.ExternalPace:
                    id = 2;
                    break;
                case BuiltinActionType.PresetEncoder1:
                    id = 3;
                    break;
                case BuiltinActionType.PresetEncoder2:
                    id = 4;
                    break;
                case BuiltinActionType.EnableEncoder:
                    id = 5;
                    break;
                case BuiltinActionType.EnableFiring:
                    id = 6;
                    break;
                case BuiltinActionType.ExternalPacePassThru:
                    id = 7;
                    break;
                default:
                    throw new NotSupportedException($"{commandAction} is not supported");
            }

            // Builtin IDs are offsets from ReservedIdMinimum: PresetEncoder1 maps to 3 and becomes
            // 1003. Actions not listed in the switch throw NotSupportedException.
            return ReservedIdMinimum + id;
        }
    }
}
