using System;

namespace Minoza.Model.Inspection.Encoder
{
    /// <summary>
    /// Identifies an encoder in the model: encoder inputs count from 1, and 0 is the time encoder.
    /// Equality and hash use only the number.
    /// </summary>
    public sealed class EncoderIdentifier : IEquatable<EncoderIdentifier>
    {
        private readonly uint _identifier;

        /// <summary>
        /// The time encoder (scan driven by time instead of an encoder input).
        /// </summary>
        public static readonly EncoderIdentifier Time = new EncoderIdentifier(0);

        public EncoderIdentifier(uint identifier)
        {
            _identifier = identifier;
        }

        public uint ToUint()
        {
            return _identifier;
        }

        public override string ToString()
        {
            return _identifier.ToString();
        }

        public static bool operator ==(EncoderIdentifier left, EncoderIdentifier right)
        {
            if (left is null)
                return right is null;
            return left.Equals(right);
        }

        public static bool operator !=(EncoderIdentifier left, EncoderIdentifier right)
        {
            return !(left == right);
        }

        public bool Equals(EncoderIdentifier other)
        {
            if (other is null)
                return false;
            return _identifier == other._identifier;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EncoderIdentifier);
        }

        public override int GetHashCode()
        {
            return (int)_identifier;
        }
    }
}
