/*
 * Models one digital input as two bindable properties, an enabled flag and a command choice
 * restricted to a fixed list, and mirrors their state into a business config. Both properties sit
 * over value objects whose getters and setters read and write the private fields, so those fields
 * hold the single state. Changing the enabled flag goes through SetIsEnabled. It pushes the
 * selected command through the command pool to the business config, or null when disabled, and
 * locks the command choice while enabled. ApplySetup and ExtractSetup convert between this state
 * and the stored setup form, falling back to the first available command, disabled, when a stored
 * command is not offered.
 */
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.DigitalInput;
using Minoza.Model.File;
using Minoza.Model.Setup;

namespace Minoza.Model.DigitalInput
{
    internal sealed class DigitalInput : ISetupableDigitalInput
    {
        /// <summary>
        /// Fixed at construction from the given commands. It is the choice list for the command
        /// value and the membership test for initial and applied commands.
        /// </summary>
        private readonly BaseUtil.Net.Collections.LocalObservableList<DigitalInputCommand> _availableInputCommands;
        private readonly ObservableValue<bool> _isEnabledValue;
        private readonly ChoiceProperty<DigitalInputCommand> _inputCommandProperty;
        private readonly ChoiceValue<DigitalInputCommand> _inputCommandValue;
        private readonly IDigitalInputConfig _businessDigitalInputConfig;
        private readonly BusinessDigitalInputCommandPool _businessDigitalInputCommandPool;
        private readonly ValueProperty<bool> _isEnabledProperty;
        /// <summary>
        /// Backing field read by the enabled value's getter and written by SetIsEnabled.
        /// </summary>
        private bool _isEnabled;
        /// <summary>
        /// Backing field for the command choice value; UpdateBusinessDigitalInputConfig reads it
        /// when the input is enabled.
        /// </summary>
        private DigitalInputCommand _currentInputCommand;

        public DigitalInputIdentifier ID { get; }

        public IChoiceProperty<DigitalInputCommand> InputCommand
        {
            get { return _inputCommandProperty; }
        }

        public IValueProperty<bool> IsEnabled
        {
            get { return _isEnabledProperty; }
        }

        public DigitalInput(uint id, DigitalInputCommand digitalInputCommand,
                            IEnumerable<DigitalInputCommand> inputCommands,
                            IDigitalInputConfig businessDigitalInputConfig,
                            BusinessDigitalInputCommandPool businessDigitalInputCommandPool)
        {
            ID = new DigitalInputIdentifier(id);
            _businessDigitalInputConfig = businessDigitalInputConfig;
            _businessDigitalInputCommandPool = businessDigitalInputCommandPool;

            _availableInputCommands = new LocalObservableList<DigitalInputCommand>();
            foreach (var inputCommand in inputCommands)
            {
                _availableInputCommands.Add(inputCommand);
            }

            // The out arguments alias the fields, so each field is set as soon as its helper
            // assigns it. SetIsEnabled writes to the command property built by the second call, so
            // that property must exist before any change of the enabled value.
            InitializeIsEnable(out _isEnabledProperty, out _isEnabledValue);
            InitializeInputCommandProperty(digitalInputCommand, out _inputCommandProperty, out _inputCommandValue);
            // Pushes the initial state. _isEnabled is still false here, so the config command
            // becomes null unless the config is absent or read-only.
            UpdateBusinessDigitalInputConfig();
        }

        public void Dispose()
        {
            _isEnabledValue.Dispose();
            _isEnabledProperty.Dispose();
            _availableInputCommands.Dispose();
            _inputCommandProperty.Dispose();
            _inputCommandValue.Dispose();
        }

        private void InitializeInputCommandProperty(DigitalInputCommand inputCommand, out ChoiceProperty<DigitalInputCommand> inputCommandProperty,
                                                    out ChoiceValue<DigitalInputCommand> inputCommandValue)
        {
            // A requested command outside the available list is replaced by the first entry, so
            // inputCommands must not be empty in that case.
            if (_availableInputCommands.Contains(inputCommand) == true)
            {
                _currentInputCommand = inputCommand;
            }
            else
            {
                _currentInputCommand = _availableInputCommands[0];
                _isEnabled = false;
            }

            inputCommandValue = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<DigitalInputCommand>(message: "InitializeInputCommandProperty")
                                                .SetAvailableItemsExternalReadOnly(_availableInputCommands)
                                                .SetValue(() => _currentInputCommand,
                                                          value => _currentInputCommand = value)
                                                .SetUnitType(UnitType.None)
                                                .SetReadOnly(false)
                                                .BuildResult();

            inputCommandValue.DebugInformation = new DebugInformation(0, "InitializeInputCommandProperty");

            // Read-only follows the enabled flag, so the command cannot change while the input is
            // enabled; SetIsEnabled keeps this in step later.
            inputCommandProperty = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<DigitalInputCommand>(message: "InitializeInputCommandProperty")
                                                      .SetSourceValue(inputCommandValue)
                                                      .SetReadOnly(_isEnabled)
                                                      .BuildResult();
        }

        private void InitializeIsEnable(out ValueProperty<bool> isEnabledProperty, out ObservableValue<bool> isEnabledValue)
        {
            isEnabledValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(message: "InitializeIsEnable")
                                             .SetValue(() => _isEnabled,
                                                       SetIsEnabled)
                                             .BuildResult();

            // _isEnabledValue already holds the value assigned just above, because isEnabledValue
            // aliases that field.
            isEnabledProperty = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(message: "InitializeIsEnable")
                                                   .SetSourceValue(_isEnabledValue)
                                                   .BuildResult();
        }

        /// <summary>
        /// Setter behind the enabled value. It stores the flag, updates the business config with
        /// the new flag, then locks or unlocks the command choice to match.
        /// </summary>
        private void SetIsEnabled(bool value)
        {
            _isEnabled = value;
            UpdateBusinessDigitalInputConfig();
            _inputCommandProperty.IsReadOnly = value;
        }

        public void UpdateBusinessDigitalInputConfig()
        {
            // Skipped when there is no config or its command slot is read-only; the double
            // comparison reads as "config is not null".
            if (_businessDigitalInputConfig == null == false && _businessDigitalInputConfig.Command.IsReadOnly == false)
            {
                // When enabled, the value is the pooled command for the current choice, which the
                // pool may create on first use. When disabled, the command is cleared with null.
                _businessDigitalInputConfig.Command.Value = _isEnabled == true ? _businessDigitalInputCommandPool.GetCommand(_currentInputCommand) : null;
            }
        }

        public void ApplySetup(DigitalInputSetup digitalInputSetup)
        {
            if (digitalInputSetup == null)
            {
                return;
            }

            // The stored command is converted to the model enum, then checked against this input's
            // own list rather than against all commands.
            var type = digitalInputSetup.InputCommand.Convert();
            if (_availableInputCommands.Contains(type) == true)
            {
                _inputCommandValue.SetValue(type);
                _isEnabledValue.SetValue(digitalInputSetup.IsEnabled);
            }
            else
            {
                // The fallback matches the constructor: first available command and disabled, so
                // an unsupported stored command never stays active.
                _inputCommandValue.SetValue(_availableInputCommands[0]);
                _isEnabledValue.SetValue(false);
            }

            // Pushes the final command and flag to the business config after both values have been
            // applied.
            UpdateBusinessDigitalInputConfig();
        }

        public DigitalInputSetup ExtractSetup()
        {
            // The command comes from the property's current value and the flag from the backing
            // field, so the result reflects the state after any applied setup or user change.
            var digitalInputSetup = new DigitalInputSetup
                                    {
                                        ID = ID.ToUint(),
                                        InputCommand = InputCommand.Value.Convert(),
                                        IsEnabled = _isEnabled
                                    };
            return digitalInputSetup;
        }
    }
}
