/*
 * Wraps a uint identifier for C-scan data so it can serve as a dictionary key, with a debug name
 * carried alongside. Equality, hashing and ToString look only at the number, so two identifiers
 * with the same value but different debug names are equal.
 */
using System;
using System.Runtime.CompilerServices;
using Minoza.Model.Reading;

namespace Minoza.BusinessCore.Pipeline
{
    public readonly struct CScanDataIdentifier : IEquatable<CScanDataIdentifier>
    {
        private readonly uint _identifier;
        public string DebugName => _debugName;
        private readonly string _debugName;

        /// <summary>
        /// The reading type's numeric value becomes the identifier, and its name becomes the debug
        /// name.
        /// </summary>
        public CScanDataIdentifier(ReadingType type)
        {
            _identifier = (uint) type;
            _debugName = type.ToString();
        }

        /// <summary>
        /// When no debug name is given, the compiler-supplied caller member, file and line build
        /// one, for example "Setup (Foo.cs:42)", which points back to where the identifier was
        /// created.
        /// </summary>
        public CScanDataIdentifier(uint identifier,
            string debugName = "",
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            _identifier = identifier;

            if (!string.IsNullOrWhiteSpace(debugName))
            {
                _debugName = debugName;
            }
            else
            {
                _debugName = $"{callerMemberName} ({callerFilePath}:{callerLineNumber})";
            }
        }

        public uint ToUint()
        {
            return _identifier;
        }

        public override string ToString()
        {
            return _identifier.ToString();
        }
        #region Overrides
        #region IEqualityComparer methods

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
            if (obj is CScanDataIdentifier)
            {
                var toCompareObj = (CScanDataIdentifier) obj;
                return Equals(toCompareObj);
            }
            return false;
        }
        /// <summary>
        /// The hash is the identifier cast to int. In the default unchecked context, values above
        /// int.MaxValue wrap to negative numbers, and equal identifiers still get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (int) _identifier;
        }

        #endregion IEqualityComparer methods
        #endregion Overrides


        


        /// <summary>
        /// Lets a plain uint be used wherever an identifier is expected. Because the constructor
        /// call is made here, the caller info fills the debug name with this operator rather than
        /// with the code doing the conversion.
        /// </summary>
        public static implicit operator CScanDataIdentifier(uint value)
        {
            return new CScanDataIdentifier(value);
        }

        public static explicit operator uint(CScanDataIdentifier value)
        {
            return value.ToUint();
        }
    }
}
