/*
 * A value key that identifies one entry either by a data position type or by a reading type,
 * optionally paired with a thickness source. Because the constructor is private, the three Create
 * overloads are the only way to build one, and none of them sets both PositionType and
 * ReadingType. Equality and hashing cover all three fields, and the thickness source is compared
 * through its own Equals, so entries built from equal sources match.
 */
using System;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Indication
{
    public readonly struct EntryType : IEquatable<EntryType>
    {
        private EntryType(DataPositionType? positionType, ReadingType? readingType, IThicknessSource thicknessSource)
        {
            PositionType = positionType;
            ReadingType = readingType;
            ThicknessSource = thicknessSource;
        }

        public DataPositionType? PositionType { get; }
        public ReadingType? ReadingType { get; }
        public IThicknessSource ThicknessSource { get; } // A thickness needs a different identification

        public static EntryType Create(DataPositionType positionType)
        {
            return new EntryType(positionType, null, null);
        }

        public static EntryType Create(ReadingType readingType)
        {
            return new EntryType(null, readingType, null);
        }

        public static EntryType Create(ReadingType readingType, IThicknessSource thicknessSource)
        {
            return new EntryType(null, readingType, thicknessSource);
        }


        /// <inheritdoc />
        public bool Equals(EntryType other)
        {
            // Lifted nullable comparison: two missing values are equal, while a missing value
            // never equals a present one.
            return PositionType == other.PositionType && ReadingType == other.ReadingType &&
                   Equals(ThicknessSource, other.ThicknessSource);
        }


        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Boxed values of any other type are never equal.
            return obj is EntryType && Equals((EntryType)obj);
        }


        public static bool operator ==(EntryType c1, EntryType c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(EntryType c1, EntryType c2)
        {
            return !c1.Equals(c2);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 mix wrap on overflow instead of throwing. A
            // missing nullable hashes to 0, and so does a null source, so default(EntryType)
            // hashes to 0.
            unchecked
            {
                var hashCode = PositionType.GetHashCode();
                hashCode = (hashCode * 397) ^ ReadingType.GetHashCode();
                hashCode = (hashCode * 397) ^ (ThicknessSource != null ? ThicknessSource.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
