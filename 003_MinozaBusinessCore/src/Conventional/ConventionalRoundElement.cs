/*
 * Holds the diameter of a round transducer element, its position and thickness fields, and a
 * runtime solid that is left out of XML and binary serialization. Two elements are equal when
 * their diameters pass Comparison.AreApproximatelyEqual with a 1e-06 tolerance. Position,
 * thickness and Shape play no part in equality, and any IConventionalRoundElement can match.
 */
using System;
using BaseUtil.Net.Geometry;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Conventional
{
    [Serializable]
    public class ConventionalRoundElement : IConventionalRoundElement, IEquatable<ConventionalRoundElement>
    {
        /// <summary>
        /// Diameter along the round element.
        /// </summary>
        public double Diameter { get; set; }

        [NonSerialized]
        private ITransformableSolid _shape;

        [System.Xml.Serialization.XmlIgnore]
        public ITransformableSolid Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        public double ElementX { get; set; }

        public double ElementY { get; set; }

        public double ElementThickness { get; set; }

        public ConventionalRoundElement() { }

        /// <summary>
        /// Copies only Diameter and takes the source's Shape object; ElementX, ElementY and
        /// ElementThickness stay 0.
        /// </summary>
        public ConventionalRoundElement(IConventionalRoundElement element)
        {
            Diameter = element.Diameter;
            Shape = element.Shape;
        }

        public bool Equals(IConventionalRoundElement other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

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
            unchecked
            {
                var hashCode = Diameter.GetHashCode();

                return hashCode;
            }
        }
    }
}
