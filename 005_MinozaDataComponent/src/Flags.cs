/*
 * Keeps a set of enum flags as a 64-bit mask. Set ORs a flag's bits into the mask, and IsSet
 * checks that all of them are present. Equality, hashing and ToString look at the mask alone.
 */
using System;

namespace Minoza.DataComponent
{
    /// <summary>
    /// A set of flags of an enum, stored as a bit mask. Set changes this set and returns it, so
    /// calls can be chained.
    /// </summary>
    public class Flags<T> : IEquatable<Flags<T>> where T : struct, Enum
    {
        private ulong _mask;

        public Flags()
        {
        }

        public Flags(ulong mask)
        {
            _mask = mask;
        }

        public Flags<T> Set(T flag)
        {
            _mask |= Convert.ToUInt64(flag);
            return this;
        }

        public bool IsSet(T flag)
        {
            ulong bits = Convert.ToUInt64(flag);
            // A combined flag counts as set only when every one of its bits is set; a flag whose
            // value is 0 always reads as set.
            return (_mask & bits) == bits;
        }

        /// <summary>
        /// The cast exposes the raw mask; casting a null Flags throws NullReferenceException.
        /// </summary>
        public static explicit operator ulong(Flags<T> flags)
        {
            return flags._mask;
        }

        public bool Equals(Flags<T> other)
        {
            return !(other is null) && other._mask == _mask;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Flags<T>);
        }

        public override int GetHashCode()
        {
            return _mask.GetHashCode();
        }

        public static bool operator ==(Flags<T> left, Flags<T> right)
        {
            // Two nulls are equal; a null and a non-null are not.
            return left is null ? right is null : left.Equals(right);
        }

        public static bool operator !=(Flags<T> left, Flags<T> right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            // Prints the mask in uppercase hex, so a mask of 10 prints 0xA.
            return $"0x{_mask:X}";
        }
    }
}
