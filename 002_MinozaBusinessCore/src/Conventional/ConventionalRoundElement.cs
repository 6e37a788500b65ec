using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// A Round conventional element
    /// </summary>
    [Serializable]
    public class ConventionalRoundElement : IConventionalRoundElement
    {
        [NonSerialized]
        private ITransformableSolid _shape;

        /// <summary>
        /// Gets or sets the diameter.
        /// </summary>
        public double Diameter { get; set; }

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
        ///     Initializes a new instance of the <see cref="ConventionalRoundElement"/> class.
        /// </summary>
        public ConventionalRoundElement()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConventionalRoundElement"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public ConventionalRoundElement(IConventionalRoundElement element)
        {
            // Only the diameter and the shared shape are copied; position and thickness stay at
            // zero.
            Diameter = element.Diameter;
            Shape = element.Shape;
        }

        public bool Equals(IConventionalRoundElement other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only the diameter decides equality, with a 1e-06 tolerance.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-06);
        }

        public bool Equals(ConventionalRoundElement other)
        {
            return Equals((IConventionalRoundElement)other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IConventionalRoundElement);
        }

        public override int GetHashCode()
        {
            // The hash uses the exact double bits of the diameter, so
            // approximately equal elements may hash differently.
            return Diameter.GetHashCode();
        }
    }
}
