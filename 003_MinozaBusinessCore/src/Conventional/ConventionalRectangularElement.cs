/*
 * Holds the size of a rectangular transducer element, its position and thickness fields, and a
 * runtime solid. Two elements are equal when Length and Width each pass
 * Comparison.AreApproximatelyEqual with a 1e-06 tolerance. Position, thickness and Shape play no
 * part in equality. Comparison goes through the interface, so any IConventionalRectangularElement
 * can match.
 */
using System;
using BaseUtil.Net.Geometry;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Conventional
{
    [Serializable]
    public class ConventionalRectangularElement : IConventionalRectangularElement, IEquatable<ConventionalRectangularElement>
    {
        /// <summary>
        /// Length along ElementX.
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Width along ElementY.
        /// </summary>
        public double Width { get; set; }

        [NonSerialized]
        private ITransformableSolid _shape;

        /// <summary>
        /// Left out of XML, and its backing field out of binary serialization, so it must be set
        /// again after loading.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ITransformableSolid Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        public double ElementX { get; set; }

        public double ElementY { get; set; }

        public double ElementThickness { get; set; }

        public ConventionalRectangularElement() { }

        /// <summary>
        /// Copies Length and Width and takes the source's Shape object; ElementX, ElementY and
        /// ElementThickness keep their default of 0.
        /// </summary>
        public ConventionalRectangularElement(IConventionalRectangularElement pulser)
        {
            Length = pulser.Length;
            Width = pulser.Width;

            Shape = pulser.Shape;
        }

        public bool Equals(IConventionalRectangularElement other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-06) && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-06);
        }

        public bool Equals(ConventionalRectangularElement other)
        {
            return Equals((IConventionalRectangularElement)other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IConventionalRectangularElement);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Length.GetHashCode();
                hashCode = (hashCode * 397) ^ Width.GetHashCode();

                return hashCode;
            }
        }
    }
}
