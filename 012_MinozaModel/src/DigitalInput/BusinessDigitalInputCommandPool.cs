/*
 * Builds and caches one business-layer command object per digital input command. A command found
 * in the current custom-action map is made through the factory as a custom command carrying that
 * action. Any other command is fetched from the factory as a built-in action. Results stay cached
 * until UpdateDigitalInputCommand swaps the map and empties the cache, so later lookups rebuild
 * against the new actions.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.DigitalInput;

namespace Minoza.Model.DigitalInput
{
    internal class BusinessDigitalInputCommandPool
    {
        private readonly IDigitalInputCommandFactory _digitalInputCommandFactory;
        private readonly IDictionary<DigitalInputCommand, BusinessCore.DigitalInput.IDigitalInputCommand> _businessDigitalInputCommands;


        /// <summary>
        /// Decides which commands are custom; UpdateDigitalInputCommand replaces it as a whole and
        /// never edits it in place.
        /// </summary>
        private IDictionary<DigitalInputCommand, Action> _customActions;
        /// <summary>
        /// Shared fallback map used when no actions are given. Its three entries send those
        /// commands down the custom path, but running their action throws NotImplementedException.
        /// </summary>
        private static readonly IDictionary<DigitalInputCommand, Action> DefaultCustomActions = new Dictionary<DigitalInputCommand, Action>
                                                                                               {
                                                                                                   { DigitalInputCommand.ToggleAcquisitionAnalysisState, DefaultAction },
                                                                                                   { DigitalInputCommand.SaveData, DefaultAction },
                                                                                                   { DigitalInputCommand.ClearData, DefaultAction },
                                                                                               };

        internal BusinessDigitalInputCommandPool(IDigitalInputCommandFactory digitalInputCommandFactory, IDictionary<DigitalInputCommand, Action> customActions = null)
        {
            _digitalInputCommandFactory = digitalInputCommandFactory;
            // A null map falls back to the static default itself, so every pool built this way
            // references that same dictionary.
            _customActions = customActions ?? DefaultCustomActions;

            _businessDigitalInputCommands = new Dictionary<DigitalInputCommand, Minoza.BusinessCore.DigitalInput.IDigitalInputCommand>();
        }

        public void UpdateDigitalInputCommand(IDictionary<DigitalInputCommand, Action> customActions)
        {
            // Clearing first drops commands built with the old actions; without it GetCommand
            // would keep returning them.
            _businessDigitalInputCommands.Clear();
            _customActions = customActions ?? DefaultCustomActions;
        }


        public BusinessCore.DigitalInput.IDigitalInputCommand GetCommand(DigitalInputCommand commandType)
        {
            if (_businessDigitalInputCommands.ContainsKey(commandType))
            {
                return _businessDigitalInputCommands[commandType];
            }

            // Example: with the default map, SaveData is a key, so it becomes a custom command
            // with its enum value cast to uint as the identifier. PresetEncoder1 is not a key, so
            // it takes the built-in path.
            var command = (IsAvailableCustomType(commandType) == true)
                              ? _digitalInputCommandFactory.CreateCustomCommand((uint)commandType, _customActions[commandType])
                              : _digitalInputCommandFactory.GetBuiltinCommand(ConvertToBusinessBuiltinActionType(commandType));

            // Reached only after a successful creation, so a type that throws in conversion is
            // never cached and throws again on each call.
            _businessDigitalInputCommands.Add(commandType, command);
            return command;
        }

        private bool IsAvailableCustomType(DigitalInputCommand value)
        {
            return _customActions.ContainsKey(value);
        }

        /// <summary>
        /// Only these three commands have a built-in counterpart; any other command missing from
        /// the custom map throws here.
        /// </summary>
        private static BuiltinActionType ConvertToBusinessBuiltinActionType(DigitalInputCommand value)
        {
            switch (value)
            {
                case DigitalInputCommand.PresetEncoder1:
                    return BuiltinActionType.PresetEncoder1;
                case DigitalInputCommand.PresetEncoder2:
                    return BuiltinActionType.PresetEncoder2;
                case DigitalInputCommand.EnableFiring:
                    return BuiltinActionType.EnableFiring;
                default:
                    throw new NotImplementedException();
            }
        }

        private static void DefaultAction()
        {
            throw new NotImplementedException();
        }
    }
}
