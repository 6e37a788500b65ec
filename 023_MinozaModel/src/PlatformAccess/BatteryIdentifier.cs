/*
 * Wraps a battery identifier string as a value type. Equality, hashing and ToString use only that
 * string. DebugName is a label for diagnostics: either the one given, or one built from the
 * caller's member, file and line, which the compiler fills in through the caller-info attributes.
 */
using System.Runtime.CompilerServices;

namespace Minoza.Model.PlatformAccess
{
    public readonly struct BatteryIdentifier
    {
        private readonly string _identifier;

        public string DebugName { get; }

        public BatteryIdentifier(string identifier, string debugName = "",
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            _identifier = identifier;
            // A blank or whitespace debugName falls back to a label such as "Load
            // (path/Foo.cs:12)".
            DebugName = string.IsNullOrWhiteSpace(debugName)
                ? $"{callerMemberName} ({callerFilePath}:{callerLineNumber})"
                : debugName;
        }

        public override string ToString() => _identifier;
        public static bool operator ==(BatteryIdentifier c1, BatteryIdentifier c2) => c1.Equals(c2);
        public static bool operator !=(BatteryIdentifier c1, BatteryIdentifier c2) => !c1.Equals(c2);

        public bool Equals(BatteryIdentifier other) => _identifier == other._identifier;

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            return obj is BatteryIdentifier && Equals((BatteryIdentifier)obj);
        }

        public override int GetHashCode()
        {
            // A default struct holds a null identifier, so its hash is 0.
            return _identifier?.GetHashCode() ?? 0;
        }
    }
}
