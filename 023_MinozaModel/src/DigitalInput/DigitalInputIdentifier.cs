/*
 * Wraps a digital input number in a value type whose equality, hash and ToString use only that
 * number. DebugName is a diagnostics label built at construction, either from the given name or
 * from the calling member, file and line that the compiler supplies. A default instance has
 * identifier 0 and a null DebugName.
 */
using System;
using System.Runtime.CompilerServices;


namespace Minoza.Model.DigitalInput
{
    public readonly struct DigitalInputIdentifier
    {
        private readonly uint _identifier;

        public string DebugName { get; }

        public DigitalInputIdentifier(uint identifier,
            string debugName = "",
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            _identifier = identifier;

            if (!string.IsNullOrWhiteSpace(debugName))
            {
                DebugName = debugName;
            }
            else
            {
                // A blank or whitespace-only name falls back to the compiler-filled caller member,
                // file path and line.
                DebugName = $"{callerMemberName} ({callerFilePath}:{callerLineNumber})";
            }
        }

        public override string ToString()
        {
            return _identifier.ToString();
        }

        public uint ToUint()
        {
            return _identifier;
        }

        /// <summary>
        /// The cast from uint keeps the bits, so in an unchecked context values above int.MaxValue
        /// come out negative. GetHashCode uses the same cast.
        /// </summary>
        public int ToInt()
        {
            return (int)_identifier;
        }

        public static bool operator ==(DigitalInputIdentifier c1, DigitalInputIdentifier c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(DigitalInputIdentifier c1, DigitalInputIdentifier c2)
        {
            return !c1.Equals(c2);
        }

        public bool Equals(DigitalInputIdentifier other)
        {
            return _identifier == other._identifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            return obj is DigitalInputIdentifier other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (int)_identifier;
        }
    }
}
