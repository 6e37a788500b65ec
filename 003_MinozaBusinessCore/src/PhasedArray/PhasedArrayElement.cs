using System;
using System.Xml.Serialization;
using Minoza.ModelAdapter.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    ///     Phased array element.
    /// </summary>
    [Serializable]
    public class PhasedArrayElement : IPhasedArrayElement, IEquatable<IPhasedArrayElement>, IEquatable<PhasedArrayElement>
    {
        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableSolid _shape;

        /// <inheritdoc/>
        public bool Enabled { get; set; }

        /// <inheritdoc/>
        public int Number { get; set; }

        /// <inheritdoc/>
        public int PrimaryIndex { get; set; }

        /// <inheritdoc/>
        public int SecondaryIndex { get; set; }

        /// <inheritdoc/>
		[XmlIgnore]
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

        /// <summary>
        ///     Default parameter less constructor. Used by the serializer.
        /// </summary>
        public PhasedArrayElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhasedArrayElement"/> class.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="number">The number.</param>
        /// <param name="primaryIndex">Index of the primary.</param>
        /// <param name="secondaryIndex">Index of the secondary.</param>
        public PhasedArrayElement(bool enabled, int number, int primaryIndex, int secondaryIndex)
        {
            Enabled = enabled;
            Number = number;
            PrimaryIndex = primaryIndex;
            SecondaryIndex = secondaryIndex;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhasedArrayElement"/> class based on another instance.
        /// </summary>
        /// <param name="element">The element.</param>
        public PhasedArrayElement(IPhasedArrayElement element)
        {
            // Shape is shared by reference with the source element rather than copied. A null
            // element throws NullReferenceException.
            Enabled = element.Enabled;
            Number = element.Number;
            PrimaryIndex = element.PrimaryIndex;
            SecondaryIndex = element.SecondaryIndex;
            Shape = element.Shape;
        }

        /// <summary>
        /// Elements are Valid when indexes are valid and number is valid.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // Only negative values are rejected; zero is accepted for the number and both indexes,
            // and there is no upper bound.
            return (
                Number >= 0 &&                 
                PrimaryIndex >= 0 &&
                SecondaryIndex >= 0);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IPhasedArrayElement);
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

            // Shape is left out of equality and hashing, so elements with different geometry but
            // the same flags and indexes are equal.
            return Enabled.Equals(other.Enabled) &&
                   Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) &&
                   SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public bool Equals(PhasedArrayElement other)
        {
            return Equals((IPhasedArrayElement) other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = Enabled.GetHashCode();
                hashCode = (hashCode*397) ^ Number;
                hashCode = (hashCode*397) ^ PrimaryIndex;
                hashCode = (hashCode*397) ^ SecondaryIndex;
                return hashCode;
            }
        }
    }
}
