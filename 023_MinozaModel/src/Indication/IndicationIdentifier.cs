/*
 * Wraps an unsigned numeric indication id together with a debug label. Equality, ordering and
 * hashing use only the number, so two ids with different labels still compare equal. When no label
 * is given, the caller-info attributes fill one in from the calling member, file path and line.
 */
using System;
using System.Runtime.CompilerServices;

namespace Minoza.Model.Indication
{
    public readonly struct IndicationIdentifier : IComparable<IndicationIdentifier>
    {
        /// <summary>
        /// Null for default(IndicationIdentifier), because the constructor that fills the label
        /// never runs.
        /// </summary>
        public string DebugName => _debugName;

        public IndicationIdentifier(uint identifier, string debugName = "",
                              [CallerMemberName] string callerMemberName = "",
                              [CallerFilePath] string callerFilePath = "",
                              [CallerLineNumber] int callerLineNumber = 0)
        {
            _identifier = identifier;
            // A blank or whitespace label is replaced, e.g. a call from a member Load with no
            // label gets "Load (path:line)".
            _debugName = !string.IsNullOrWhiteSpace(debugName) ? debugName : $"{callerMemberName} ({callerFilePath}:{callerLineNumber})";
        }

        private readonly string _debugName;
        private readonly uint _identifier;

        /// <summary>
        /// The new id is value plus one, and its label names Increment's own call site because no
        /// debugName is passed. Unless overflow checking is on, uint.MaxValue wraps to 0.
        /// </summary>
        public static IndicationIdentifier Increment(IndicationIdentifier value)
        {
            return new IndicationIdentifier(value.ToUint() + 1);
        }

        public override string ToString()
        {
            return _identifier.ToString();
        }

        public uint ToUint()
        {
            return _identifier;
        }

        public int ToInt()
        {
            // Ids above int.MaxValue come out negative, e.g. 4294967295 gives -1.
            return (int)_identifier;
        }

        public static bool operator ==(IndicationIdentifier c1, IndicationIdentifier c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(IndicationIdentifier c1, IndicationIdentifier c2)
        {
            return !c1.Equals(c2);
        }

        #region equality members

        public bool Equals(IndicationIdentifier other)
        {
            return _identifier == other._identifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is IndicationIdentifier && Equals((IndicationIdentifier)obj);
        }

        public override int GetHashCode()
        {
            // The same cast as ToInt, so distinct ids never share a hash.
            return (int)_identifier;
        }

        #endregion

        /// <inheritdoc />
        public int CompareTo(IndicationIdentifier other)
        {
            return _identifier.CompareTo(other._identifier);
        }
    }
}
