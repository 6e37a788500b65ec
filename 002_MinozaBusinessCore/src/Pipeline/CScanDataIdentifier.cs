/*
 * Wraps a uint that identifies a kind of C-scan data and keeps a name used only for debugging.
 * Equality, hashing and ToString use the number alone, so identifiers that share a value but have
 * different names are equal and act as the same dictionary key, as they do in
 * BoxGateDataConfiguration.
 */
using System;
using System.Runtime.CompilerServices;
using Minoza.Model.Reading;

namespace Minoza.BusinessCore.Pipeline
{
    public readonly struct CScanDataIdentifier : IEquatable<CScanDataIdentifier>
    {
        private readonly uint _identifier;
        private readonly string _debugName;

        public string DebugName => _debugName;

        public CScanDataIdentifier(ReadingType type)
        {
            // A reading type becomes its numeric enum value, and the enum name becomes the debug
            // name.
            _identifier = (uint)type;
            _debugName = type.ToString();
        }

        public CScanDataIdentifier(uint identifier, string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            _identifier = identifier;
            // Without a usable name, the debug name records where the identifier was created,
            // using the caller's member, file and line, which the compiler fills in.
            _debugName = !string.IsNullOrWhiteSpace(debugName) ? debugName : $"{callerMemberName} ({callerFilePath}:{callerLineNumber})";
        }

        public uint ToUint()
        {
            return _identifier;
        }

        public override string ToString()
        {
            // Prints the number only, not the debug name.
            return _identifier.ToString();
        }

        public static bool operator ==(CScanDataIdentifier c1, CScanDataIdentifier c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(CScanDataIdentifier c1, CScanDataIdentifier c2)
        {
            return !c1.Equals(c2);
        }

        public bool Equals(CScanDataIdentifier other)
        {
            return _identifier == other._identifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is CScanDataIdentifier c)
            {
                return Equals(c);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The number is cast to int, so values above int.MaxValue hash as negative numbers.
            return (int)_identifier;
        }

        /// <summary>
        /// This conversion calls the second constructor from inside the operator, so the caller
        /// information describes the operator and not the code that converted.
        /// </summary>
        public static implicit operator CScanDataIdentifier(uint value) => new CScanDataIdentifier(value);

        public static explicit operator uint(CScanDataIdentifier value) => value.ToUint();
    }
}
