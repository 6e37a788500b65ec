/*
 * Describes one phased-array element by an enabled flag, a number and two indices, with an
 * optional solid Shape. Shape is kept for geometry work but left out of serialization, equality
 * and hashing. Equality compares the four plain values against any IPhasedArrayElement, and
 * GetHashCode mixes exactly those four, so equal elements hash alike.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;
    using Minoza.BusinessCore.Utils;

    [Serializable]
    public class PhasedArrayElement : IPhasedArrayElement, IEquatable<IPhasedArrayElement>, IEquatable<PhasedArrayElement>
    {
        /// <summary>
        /// NonSerialized on this field and XmlIgnore on Shape keep the solid out of both binary and
        /// XML serialization, so a deserialized element starts with a null Shape.
        /// </summary>
        [NonSerialized]
        private ITransformableSolid _shape;

        public bool Enabled
        {
            get; set;
        }

        public int Number
        {
            get; set;
        }

        public int PrimaryIndex
        {
            get; set;
        }

        public int SecondaryIndex
        {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnore]
        public ITransformableSolid Shape
        {
            get
            {
                return _shape;
            }

            set
            {
                _shape = value;
            }
        }

        public PhasedArrayElement()
        {            
        }

        public PhasedArrayElement(bool enabled, int number, int primaryIndex, int secondaryIndex)
        {
            Enabled = enabled;
            Number = number;
            PrimaryIndex = primaryIndex;
            SecondaryIndex = secondaryIndex;
        }

        /// <summary>
        /// Shape is assigned by reference, so the copy and the source share one solid. A null
        /// element throws NullReferenceException.
        /// </summary>
        public PhasedArrayElement(IPhasedArrayElement element)
        {
            Enabled = element.Enabled;
            Number = element.Number;
            PrimaryIndex = element.PrimaryIndex;
            SecondaryIndex = element.SecondaryIndex;
            Shape = element.Shape;
        }

        /// <summary>
        /// All three values must be zero or more. Enabled plays no part, so a disabled element with
        /// number 0 and indices 0 is valid.
        /// </summary>
        public bool IsValid()
        {
            return this.Number >= 0 && this.PrimaryIndex >= 0 && this.SecondaryIndex >= 0;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IPhasedArrayElement);
        }

        public bool Equals(IPhasedArrayElement other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (Enabled.Equals(other.Enabled))
                && (Number.Equals(other.Number))
                && (PrimaryIndex.Equals(other.PrimaryIndex))
                && (SecondaryIndex.Equals(other.SecondaryIndex));
        }

        public bool Equals(PhasedArrayElement other)
        {
            return this.Equals(other as IPhasedArrayElement);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = Enabled.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Number;
                hashCode = (hashCode * 397) ^ this.PrimaryIndex;
                hashCode = (hashCode * 397) ^ this.SecondaryIndex;

                return hashCode;
            }
        }
    }
}
