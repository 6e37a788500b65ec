/*
 * Immutable value identifying a probe by its transducer and wedge part identifiers plus a
 * user-defined label, with a configuration type and a debug name carried alongside. Equality and
 * hashing use only the two part identifiers and the label, so the configuration type and debug
 * name never affect comparisons or dictionary lookups.
 */
using System.Runtime.CompilerServices;

namespace Minoza.Model.Probe
{
    public readonly struct ProbeIdentifier
    {
        public string DebugName { get; }

        public ProbePartIdentifier TransducerIdentifier { get; }

        public ProbePartIdentifier WedgeIdentifier { get; }

        public string UserDefinedIdentifier { get; }

        public ProbeConfigurationType ProbeConfigurationType { get; }

        public ProbeIdentifier(ProbePartIdentifier transducerIdentifier, ProbePartIdentifier wedgeIdentifier, ProbeConfigurationType probeConfigurationType, string userDefinedIdentifier, string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            // A null label is normalised here, so an identifier built through this constructor
            // never holds null.
            if (userDefinedIdentifier == null)
            {
                userDefinedIdentifier = "";
            }

            this.TransducerIdentifier = transducerIdentifier;
            this.WedgeIdentifier = wedgeIdentifier;
            this.UserDefinedIdentifier = userDefinedIdentifier;
            this.ProbeConfigurationType = probeConfigurationType;
            // A blank debug name is replaced by the caller's member name, file and line, captured
            // through the caller-info attributes.
            DebugName = string.IsNullOrWhiteSpace(debugName) ? $"{callerMemberName} ({callerFilePath}:{callerLineNumber})" : debugName;
        }
        public override string ToString()
        {
            // Semicolon-separated transducer, wedge and label; the configuration type and debug
            // name are left out.
            return $"{TransducerIdentifier};{WedgeIdentifier};{UserDefinedIdentifier}";
        }

        #region Equality Members

        public static bool operator ==(ProbeIdentifier c1, ProbeIdentifier c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(ProbeIdentifier c1, ProbeIdentifier c2)
        {
            return !c1.Equals(c2);
        }

        /// <summary>
        /// Identifiers that differ only in configuration type or debug name compare equal.
        /// </summary>
        public bool Equals(ProbeIdentifier other)
        {
            return TransducerIdentifier == other.TransducerIdentifier &&
                   WedgeIdentifier == other.WedgeIdentifier &&
                   UserDefinedIdentifier == other.UserDefinedIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is ProbeIdentifier identifier && Equals(identifier);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the same three members that Equals compares; the null check covers
                // default(ProbeIdentifier), where the constructor never ran.
                return ((TransducerIdentifier.GetHashCode() * 397) ^ WedgeIdentifier.GetHashCode()) * 397 ^
                       (UserDefinedIdentifier != null ? UserDefinedIdentifier.GetHashCode() : 0);
            }
        }

        #endregion
    }
}
