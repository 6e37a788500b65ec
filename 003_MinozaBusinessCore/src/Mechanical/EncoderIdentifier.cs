using System;
using System.Runtime.CompilerServices;

namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// Identifier for an encoder. Used to match the eventual GMA-defined Id.
    /// Instances are immutable.
    /// </summary>
    public sealed class EncoderIdentifier : IEquatable<EncoderIdentifier>
    {
        /// <summary>
        /// uint.MaxValue is reserved for the time encoder, so Create with that value always returns
        /// the shared instance.
        /// </summary>
        private static uint TimeId = uint.MaxValue;

        /// <summary>
        /// An encoder identifier for the time as an encoder.
        /// </summary>
        public static EncoderIdentifier TimeEncoderIdentifier = new EncoderIdentifier(TimeId, $"Time Encoder (Id {TimeId})");

        /// <summary>
        /// Creates a new instance of the <see cref="EncoderIdentifier"/>.
        /// </summary>
        /// <param name="identifier">Identifier of the encoder.</param>
        /// <param name="debugName">Name for debug purposes.</param>
        /// <param name="callerMemberName">Name of the method creating this identifier instance.</param>
        /// <param name="callerFilePath">Full path of the file containing the method creating this identifier instance.</param>
        /// <param name="callerLineNumber">Number of the line where the method creating this identifier instance resides.</param>
        public static EncoderIdentifier Create(uint identifier, string debugName = "",
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            // Returning the shared instance keeps the time encoder's debug name the same
            // everywhere, whatever name the caller passed.
            if (identifier == TimeEncoderIdentifier._identifier)
            {
                return TimeEncoderIdentifier;
            }

            return new EncoderIdentifier(identifier, debugName, callerMemberName, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="EncoderIdentifier"/>.
        /// </summary>
        /// <param name="identifier">Identifier of the encoder.</param>
        /// <param name="debugName">Name for debug purposes.</param>
        /// <param name="callerMemberName">Name of the method creating this identifier instance.</param>
        /// <param name="callerFilePath">Full path of the file containing the method creating this identifier instance.</param>
        /// <param name="callerLineNumber">Number of the line where the method creating this identifier instance resides.</param>
        private EncoderIdentifier(uint identifier, string debugName = "",
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int callerLineNumber = 0)
        {
            _identifier = identifier;
            // When no debug name is given, the creation site is recorded, for example "Load
            // (C:\a.cs:42)".
            DebugName = !string.IsNullOrWhiteSpace(debugName)
                            ? debugName
                            : $"{callerMemberName} ({callerFilePath}:{callerLineNumber})";
        }

        /// <summary>
        /// Obtains the name given in the constructor.
        /// </summary>
        public string DebugName { get; }

        #region Base Class Override

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return _identifier.ToString();
        }

        /// <summary>
        /// Converts the identifier value to an <see cref="uint"/>.
        /// </summary>
        /// <returns>Provided the identifier value represented as an <see cref="uint"/>.</returns>
        public uint ToUint()
        {
            return _identifier;
        }

        /// <summary>
        /// Converts the identifier value to an <see cref="int"/>.
        /// </summary>
        /// <returns>Provided the identifier value represented as an <see cref="int"/>.</returns>
        public int ToInt()
        {
            // Ids above int.MaxValue wrap to negative values. The time encoder (uint.MaxValue)
            // gives -1.
            return (int)_identifier;
        }

        #endregion

        #region Operator Overload

        /// <summary>
        /// Operator == overload.
        /// </summary>
        /// <param name="c1">A <see cref="EncoderIdentifier"/> instance.</param>
        /// <param name="c2">Another <see cref="EncoderIdentifier"/> instance.</param>
        /// <returns>True if c1 equals c2, False otherwise.</returns>
        /// <seealso cref="IEquatable{T}.Equals(T)" />
        public static bool operator ==(EncoderIdentifier c1, EncoderIdentifier c2)
        {
            // Two nulls compare equal. A null left side compares equal only to null, and no
            // exception is thrown.
            return c1?.Equals(c2) ?? c2 is null;
        }

        /// <summary>
        /// Operator != overload.
        /// </summary>
        /// <param name="c1">A <see cref="EncoderIdentifier"/> instance.</param>
        /// <param name="c2">Another <see cref="EncoderIdentifier"/> instance.</param>
        /// <returns>True if c1 is not equals c2, False otherwise.</returns>
        /// <seealso cref="IEquatable{T}.Equals(T)" />
        public static bool operator !=(EncoderIdentifier c1, EncoderIdentifier c2)
        {
            return !(c1 == c2);
        }

        #endregion

        #region IEquatable<EncoderIdentifier> overloard

        /// <summary>
        /// Equals overload for <see cref="EncoderIdentifier"/>.
        /// </summary>
        /// <param name="other">Another <see cref="EncoderIdentifier"/> instance to compare to this one.</param>
        /// <returns>True if provided instance is equal to this one, False otherwise.</returns>
        /// <seealso cref="IEquatable{T}.Equals(T)" />
        public bool Equals(EncoderIdentifier other)
        {
            if (other is null) return false;

            // Only the identifier is compared. DebugName plays no part in equality or hashing.
            return _identifier == other._identifier;
        }

        /// <summary>
        /// Equals overload for <see cref="Object"/>.
        /// </summary>
        /// <param name="other">Another <see cref="Object"/> instance to compare to this one.</param>
        /// <returns>True if provided instance is equal to this one, False otherwise.</returns>
        public override bool Equals(object other)
        {
            return Equals(other as EncoderIdentifier);
        }

        /// <summary>
        /// Equals overload for <see cref="uint"/>.
        /// </summary>
        /// <param name="identifier">Another <see cref="uint"/> instance to compare to this one.</param>
        /// <returns>True if provided instance is equal to this one, False otherwise.</returns>
        public bool Equals(uint identifier)
        {
            return identifier == _identifier;
        }

        #endregion

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            return (int)_identifier;
        }

        /// <summary>
        /// Identifier of the encoder.
        /// </summary>
        private readonly uint _identifier;
    }
}
