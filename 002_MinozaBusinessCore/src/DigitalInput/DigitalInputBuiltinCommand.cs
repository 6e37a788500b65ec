/*
 * Immutable builtin digital input command that pairs a fixed ID with the BuiltinActionType it
 * triggers and always reports CommandType.Builtin.
 */
using System;

namespace Minoza.BusinessCore.DigitalInput
{
    public class DigitalInputBuiltinCommand : IDigitalInputCommand
    {
        public uint ID { get; }

        public CommandType Type => CommandType.Builtin;

        public BuiltinActionType Action { get; }

        public DigitalInputBuiltinCommand(uint id, BuiltinActionType action)
        {
            ID = id;
            Action = action;
        }
    }
}
