/*
 * Identifies a connector by an unsigned number, with 0 reserved as the invalid value and exposed
 * as the shared Invalid instance. Equality, ordering and hashing use only Identifier. DebugName is
 * a diagnostics label taken from the argument or, when that is blank, from the compiler-supplied
 * caller member, file and line. Pulser1 and Pulser2 are plain numbers, not instances, so comparing
 * one of them with an identifier goes through Identifier or a new instance.
 */
using System;
using System.Runtime.CompilerServices;


namespace Minoza.Model.UltrasoundTechnology
{
    public sealed class ConnectorIdentifier : IComparable, IEquatable<ConnectorIdentifier>
    {
        private const uint InvalidIdentifier = 0U;
        public static readonly ConnectorIdentifier Invalid = new ConnectorIdentifier(InvalidIdentifier);

        /// <summary>
        /// Identifiers of the instrument's two conventional pulser connectors, the first two of
        /// the conventional root connector range (which starts at 1).
        /// </summary>
        public const uint Pulser1 = 1U;
        public const uint Pulser2 = 2U;

        public uint Identifier { get; }

        public string DebugName { get; }

        public ConnectorIdentifier(uint identifier,
            string debugName = "",
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            Identifier = identifier;
            if (!string.IsNullOrWhiteSpace(debugName))
            {
                DebugName = debugName;
            }
            else
            {
                DebugName = $"{callerMemberName} ({callerFilePath}:{callerLineNumber})";
            }
        }

        /// <summary>
        /// Any nonzero number counts as valid; this checks only against the reserved 0.
        /// </summary>
        public bool IsValid()
        {
            return Identifier != InvalidIdentifier;
        }

        public override string ToString()
        {
            return $"{nameof(ConnectorIdentifier)}: {Identifier} ({DebugName})";
        }

        /// <summary>
        /// Handles nulls before calling Equals: two nulls are equal, while a null and an instance
        /// are not.
        /// </summary>
        public static bool operator ==(ConnectorIdentifier c1, ConnectorIdentifier c2)
        {
            if (ReferenceEquals(c1, c2))
            {
                return true;
            }

            if (ReferenceEquals(c1, null))
            {
                return false;
            }

            if (ReferenceEquals(c2, null))
            {
                return false;
            }

            return c1.Equals(c2);
        }

        public static bool operator !=(ConnectorIdentifier c1, ConnectorIdentifier c2)
        {
            return !(c1 == c2);
        }

        public bool Equals(ConnectorIdentifier other)
        {
            if (other is null)
            {
                return false;
            }

            return Identifier == other.Identifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            return obj is ConnectorIdentifier other && Equals(other);
        }

        /// <summary>
        /// Reuses the number's bits as the hash, so equal identifiers hash alike whatever their
        /// DebugName.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)Identifier;
        }

        /// <summary>
        /// A null or non-connector argument returns -1, placing this instance first.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is not ConnectorIdentifier other)
            {
                return -1;
            }

            return CompareTo(other);
        }

        /// <summary>
        /// Orders by the unsigned number, so Invalid (0) sorts before every other identifier. The
        /// argument must be non-null.
        /// </summary>
        public int CompareTo(ConnectorIdentifier other)
        {
            return Identifier.CompareTo(other.Identifier);
        }
    }
}
