/*
 * Identifies a probe assembly by an unsigned number, with 0 reserved as invalid and shared through
 * the Invalid instance. Only Identifier takes part in equality, ordering and hashing. DebugName
 * comes from the given argument or, if that is blank, from the caller member, file and line the
 * compiler fills in.
 */
using System;
using System.Runtime.CompilerServices;


namespace Minoza.Model.UltrasoundTechnology
{
    public sealed class ProbeAssemblyIdentifier : IComparable, IEquatable<ProbeAssemblyIdentifier>
    {
        private const uint InvalidIdentifier = 0U;
        public static readonly ProbeAssemblyIdentifier Invalid = new ProbeAssemblyIdentifier(InvalidIdentifier);

        public uint Identifier { get; }

        public string DebugName { get; }

        public ProbeAssemblyIdentifier(uint identifier,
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
        /// Any nonzero number passes, since this checks only against the reserved 0.
        /// </summary>
        public bool IsValid()
        {
            return Identifier != InvalidIdentifier;
        }

        public override string ToString()
        {
            return $"{nameof(ProbeAssemblyIdentifier)}: {Identifier} ({DebugName})";
        }

        /// <summary>
        /// Deals with nulls itself, so either side may be null, and two nulls compare equal.
        /// </summary>
        public static bool operator ==(ProbeAssemblyIdentifier c1, ProbeAssemblyIdentifier c2)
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

        public static bool operator !=(ProbeAssemblyIdentifier c1, ProbeAssemblyIdentifier c2)
        {
            return !(c1 == c2);
        }

        /// <summary>
        /// A null argument gives false; otherwise the numbers decide and DebugName is ignored.
        /// </summary>
        public bool Equals(ProbeAssemblyIdentifier other)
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

            return obj is ProbeAssemblyIdentifier other && Equals(other);
        }

        /// <summary>
        /// Casting uint to int keeps the bits, so large identifiers give negative hashes in an
        /// unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)Identifier;
        }

        /// <summary>
        /// A null or differently typed argument returns -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is not ProbeAssemblyIdentifier other)
            {
                return -1;
            }

            return CompareTo(other);
        }

        /// <summary>
        /// Orders by number ascending, so Invalid (0) comes first; needs a non-null argument.
        /// </summary>
        public int CompareTo(ProbeAssemblyIdentifier other)
        {
            return Identifier.CompareTo(other.Identifier);
        }
    }
}
