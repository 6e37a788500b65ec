/*
 * Binds one hardware digital input to the command assigned to it. Command is an observable whose
 * getter reads _command and whose setter runs SetCommand, and it is registered with the state
 * constraints under ConstraintField.DigitalInputs. Assigning a command first unhooks any previous
 * custom action from the input's signalers. It then sets the input's mode list, subscribes a
 * custom action to its chosen edge, and ends with _input.Apply().
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using HALServiceGatewayBridge;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;

namespace Minoza.BusinessCore.DigitalInput
{
    public class DigitalInputConfig : IDigitalInputConfig
    {
        private readonly IDigitalInput _input;
        /// <summary>
        /// Backing value read by the Command getter. It starts as null, with no custom action
        /// subscribed.
        /// </summary>
        private IDigitalInputCommand _command;

        internal ObservableValue<IDigitalInputCommand> Command { get; }

        public uint ID { get; }

        IObservableValue<IDigitalInputCommand> IDigitalInputConfig.Command => Command;

        public DigitalInputConfig(IStateConstraints stateConstraints, uint id, IDigitalInput input)
        {
            ID = id;
            _input = input;
            _command = null;

            var command = new ObservableValueBuilder<IDigitalInputCommand>()
                .SetValue(() => _command, SetCommand)
                .BuildResult();
            stateConstraints.SetReadOnlyFor(command, ConstraintField.DigitalInputs);
            Command = command;
        }

        private void SetCommand(IDigitalInputCommand newCommand)
        {
            // The old action is removed from both signalers, so this step does not need to know
            // which edge the old command was subscribed to.
            if (_command is DigitalInputCustomCommand oldCustomCommand)
            {
                _input.GetSignalerOnRising().Unsubscribe(oldCustomCommand.Action);
                _input.GetSignalerOnFalling().Unsubscribe(oldCustomCommand.Action);
            }

            _command = newCommand;
            // A null command leaves the input with an empty mode list and no subscription.
            if (newCommand == null)
            {
                _input.Modes(Array.Empty<DigitalInputMode>());
            }
            else if (newCommand.Type == CommandType.Builtin)
            {
                // Each builtin action maps to exactly one DigitalInputMode. The cast assumes that
                // any command reporting Builtin is a DigitalInputBuiltinCommand; any other type
                // throws InvalidCastException here.
                switch (((DigitalInputBuiltinCommand)newCommand).Action)
                {
                    case BuiltinActionType.EnableAcquisition:
                        _input.Modes(new List<DigitalInputMode> { DigitalInputMode.ReadyAcquisition });
                        break;
                    case BuiltinActionType.ExternalPace:
                        _input.Modes(new List<DigitalInputMode> { DigitalInputMode.ExternalPace });
                        break;
                    case BuiltinActionType.PresetEncoder1:
                        _input.Modes(new List<DigitalInputMode> { DigitalInputMode.Preset1 });
                        break;
                    case BuiltinActionType.PresetEncoder2:
                        _input.Modes(new List<DigitalInputMode> { DigitalInputMode.Preset2 });
                        break;
                    case BuiltinActionType.EnableEncoder:
                        _input.Modes(new List<DigitalInputMode> { DigitalInputMode.ReadyEncoder });
                        break;
                    case BuiltinActionType.EnableFiring:
                        _input.Modes(new List<DigitalInputMode> { DigitalInputMode.EnableFiring });
                        break;
                    case BuiltinActionType.ExternalPacePassThru:
                        _input.Modes(new List<DigitalInputMode> { DigitalInputMode.PassThruPace });
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            else
            {
                // Any command that is not Builtin is cast as custom. Its mode list holds a single
                // default(DigitalInputMode), and the action is driven by the signaler
                // subscription.
                var customCommand = (DigitalInputCustomCommand)newCommand;
                _input.Modes(new DigitalInputMode[] { default(DigitalInputMode) });
                // Only Rising uses the rising signaler; every other TriggerEvent value subscribes
                // to the falling one.
                if (customCommand.TriggerEvent == TriggerEventType.Rising)
                {
                    _input.GetSignalerOnRising().Subscribe(customCommand.Action);
                }
                else
                {
                    _input.GetSignalerOnFalling().Subscribe(customCommand.Action);
                }
            }

            // Apply runs on every path, including the null case, after the mode list has been
            // replaced.
            _input.Apply();
        }
    }
}
