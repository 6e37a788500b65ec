using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    ///     Rectangular element shape.
    /// </summary>
    [Serializable]
    public class ConventionalRectangularElement : IConventionalRectangularElement
    {
        [NonSerialized]
        private ITransformableSolid _shape;

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets the shape.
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

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConventionalRectangularElement"/> class.
        /// </summary>
        public ConventionalRectangularElement()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConventionalRectangularElement"/> class.
        /// </summary>
        /// <param name="pulser">The pulser.</param>
        public ConventionalRectangularElement(IConventionalRectangularElement pulser)
        {
            // Element position and thickness are not copied and stay at zero in the copy.
            Length = pulser.Length;
            Width = pulser.Width;
            Shape = pulser.Shape;
        }

        public bool Equals(IConventionalRectangularElement other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality uses only length and width, with a 1e-06 tolerance.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-06) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-06);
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
            // The hash uses only length and width, matching equality, but uses exact bits,
            // so two elements that are equal within the tolerance can still hash differently.
            return Length.GetHashCode() * 397 ^
                Width.GetHashCode();
        }
    }
}
