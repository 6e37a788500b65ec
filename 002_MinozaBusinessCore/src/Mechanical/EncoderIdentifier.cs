/*
 * Wraps an unsigned encoder id with value equality: two identifiers are equal when their numbers
 * match, whatever their debug names. Instances come only from Create. For uint.MaxValue it returns
 * the one shared time-encoder instance and ignores the given name. For any other id it builds a
 * new instance, whose debug name falls back to the calling member, file and line when none is
 * given.
 */
using System.Runtime.CompilerServices;

namespace Minoza.BusinessCore.Mechanical
{
    public sealed class EncoderIdentifier : System.IEquatable<EncoderIdentifier>
    {
        /// <summary>
        /// This is declared before TimeEncoderIdentifier, so static initialization sets it first
        /// and the time encoder gets uint.MaxValue as its id.
        /// </summary>
        private static uint TimeId = uint.MaxValue;
        public static EncoderIdentifier TimeEncoderIdentifier = new EncoderIdentifier(TimeId, $"Time Encoder (Id {TimeId})");

        private readonly uint _identifier;
        public string DebugName { get; }

        /// <summary>
        /// The caller attributes capture the call site of Create and pass it on, so an empty or
        /// blank debugName ends up naming the code that asked for the identifier.
        /// </summary>
        public static EncoderIdentifier Create(uint identifier, string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            if (identifier == TimeEncoderIdentifier._identifier)
            {
                return TimeEncoderIdentifier;
            }

            return new EncoderIdentifier(identifier, debugName, callerMemberName, callerFilePath, callerLineNumber);
        }

        private EncoderIdentifier(uint identifier, string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            _identifier = identifier;

            DebugName = string.IsNullOrWhiteSpace(debugName) ? $"{callerMemberName} ({callerFilePath}:{callerLineNumber})" : debugName;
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
        /// In an unchecked context, ids above int.MaxValue wrap to negative values; for example,
        /// the time encoder gives -1.
        /// </summary>
        public int ToInt()
        {
            return (int)_identifier;
        }

        public static bool operator ==(EncoderIdentifier c1, EncoderIdentifier c2)
        {
            if (c1 is null)
            {
                return c2 is null;
            }
            
            return c1.Equals(c2);
        }

        public static bool operator !=(EncoderIdentifier c1, EncoderIdentifier c2)
        {
            return !(c1 == c2);
        }

        public bool Equals(EncoderIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            return _identifier == other._identifier;
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncoderIdentifier);
        }

        public bool Equals(uint identifier)
        {
            return identifier == _identifier;
        }

        public override int GetHashCode()
        {
            return (int)_identifier;
        }
    }
}
