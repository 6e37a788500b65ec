/*
 * Holds the dimensions, angles, acoustic velocity and offsets of a phased array dual wedge,
 * together with geometry objects for its shape and contours. The full constructor runs three
 * validation helpers before assigning anything, so an invalid argument throws and no partly filled
 * instance is produced. The copy constructor and the parameterless one do not validate. Equality
 * compares the descriptive and numeric fields, using a tighter fixed precision for wedge sizes,
 * and ignores the shape and contours, which UpdateGeometry refreshes from a specimen and a probe
 * positioning.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;
using Minoza.ModelAdapter.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Phased array dual wedge.
    /// </summary>
    [Serializable]
    public class PhasedArrayDualWedge : IPhasedArrayDualWedge, IEquatable<IPhasedArrayDualWedge>, IEquatable<PhasedArrayDualWedge>
    {
        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableSolid _shape;

        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableContour _sideContour;

        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableContour _topContour;

        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableContour _endContour;

        /// <inheritdoc/>
        public string Model { get; set; }

        /// <inheritdoc/>
        public string Serie { get; set; }

        /// <inheritdoc/>
        public string UserDefinedIdentifier { get; set; }

        /// <inheritdoc/>
        public bool Damping { get; set; }

        /// <inheritdoc/>
        public double Angle { get; set; }

        /// <inheritdoc/>
        public double RoofAngle { get; set; }

        /// <inheritdoc/>
        public double SquintAngle { get; set; }

        /// <inheritdoc/>
        public double Height { get; set; }

        /// <inheritdoc/>
        public double Length { get; set; }

        /// <inheritdoc/>
        public double Width { get; set; }

        /// <inheritdoc/>
        public double TransducerSeparation { get; set; }

        /// <inheritdoc/>
        public double Velocity { get; set; }

        /// <inheritdoc/>
        public double PartDiameter { get; set; }

        /// <inheritdoc/>
        public ProbeConfigurationType ConfigurationType { get; set; }

        /// <inheritdoc/>
        public WedgePartType WedgePart { get; set; }
        
        /// <inheritdoc/>
        IPhasedArrayWedgeOffset IPhasedArrayDualWedge.Offset => Offset;

        /// <inheritdoc/>
        public PhasedArrayWedgeOffset Offset { get; set; }

        /// <inheritdoc/>
        [XmlIgnore]
        public ITransformableSolid Shape
        {
            // Shape and the three contours sit in NonSerialized fields behind XmlIgnore
            // properties, so neither binary nor XML serialization carries them. After
            // deserialization they are null until assigned again, and UpdateGeometry then skips
            // them.
            get
            {
                return _shape;
            }
            set
            {
                _shape = value;
            }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public ITransformableContour SideContour
        {
            get
            {
                return _sideContour;
            }
            set
            {
                _sideContour = value;
            }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public ITransformableContour TopContour
        {
            get
            {
                return _topContour;
            }
            set
            {
                _topContour = value;
            }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public ITransformableContour EndContour
        {
            get
            {
                return _endContour;
            }
            set
            {
                _endContour = value;
            }
        }

        /// <summary>
        ///     Default parameter less constructor. Used by the serializer.
        /// </summary>
        public PhasedArrayDualWedge()
        {
        }

        /// <summary>
        /// Reconstructs a dual wedge based on another instance.
        /// </summary>
        /// <param name="wedge">The wedge.</param>
        public PhasedArrayDualWedge(IPhasedArrayDualWedge wedge)
        {
            // Copies the values of any IPhasedArrayDualWedge without running the constructor
            // validation, so out-of-range values in the source are carried over unchanged.
            Model = wedge.Model;
            Serie = wedge.Serie;
            UserDefinedIdentifier = wedge.UserDefinedIdentifier;
            Damping = wedge.Damping;
            Angle = wedge.Angle;
            RoofAngle = wedge.RoofAngle;
            SquintAngle = wedge.SquintAngle;
            Height = wedge.Height;
            Length = wedge.Length;
            Width = wedge.Width;
            TransducerSeparation = wedge.TransducerSeparation;
            Velocity = wedge.Velocity;
            ConfigurationType = wedge.ConfigurationType;
            // Offset is rebuilt as a new PhasedArrayWedgeOffset, so the copy and the source can
            // change their offsets independently; a null source offset stays null.
            Offset = wedge.Offset == null ? null : new PhasedArrayWedgeOffset(wedge.Offset);
            // The shape and contours are assigned by reference, so both wedges share the same
            // geometry objects, and an UpdateGeometry call on one is seen by the other.
            Shape = wedge.Shape;
            SideContour = wedge.SideContour;
            TopContour = wedge.TopContour;
            EndContour = wedge.EndContour;
            PartDiameter = wedge.PartDiameter;
            WedgePart = wedge.WedgePart;
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="PhasedArrayDualWedge"/> class.
        /// </summary>
        /// <exception cref="ArgumentException">
        ///     Throws when model or serie is null or empty.
        ///     Throws when angle, squint angle or roof angle are not in [0.0, 89.9].
        ///     Throws when height is a negative value.
        ///     Throws when length, width or velocity are negative or null values.
        ///     Throws when transducer separation is a negative or null value or is greater that width.
        ///     Throws when primary axis offset is longer or equal than the length.
        ///     Throws when secondary axis offset is longer than width.
        ///     Throws when tertiary offset is longer than height.
        /// </exception>
        /// <exception cref="ArgumentNullException">Throws when offsets parameter is null.</exception>
        public PhasedArrayDualWedge(string model, string serie, double angle, double roofAngle, double squintAngle,
            double height, double length, double width, double transducerSeparation, double velocity,
            ProbeConfigurationType configurationType, IPhasedArrayWedgeOffset offsets, bool damping, double diameter,
            WedgePartType wedgePart)
        {
            // The order decides which exception surfaces first: the identification strings, then
            // the angles and sizes, then the offsets and transducer separation. All checks run
            // before any property is set.
            ValidateSerieAndModel(model, serie);
            ValidateGeometry(angle, roofAngle, squintAngle, height, length, width, velocity);
            ValidateOffsets(offsets, transducerSeparation, height, length, width);

            Model = model;
            Serie = serie;
            Damping = damping;
            Angle = angle;
            RoofAngle = roofAngle;
            SquintAngle = squintAngle;
            Height = height;
            Length = length;
            Width = width;
            TransducerSeparation = transducerSeparation;
            Velocity = velocity;
            ConfigurationType = configurationType;
            // ValidateOffsets has already thrown for a null offsets, so this stores a fresh
            // PhasedArrayWedgeOffset copy of the caller's object. PartDiameter, WedgePart and
            // Damping are stored without any check.
            Offset = offsets == null ? null : new PhasedArrayWedgeOffset(offsets);
            PartDiameter = diameter;
            WedgePart = wedgePart;
        }

        private void ValidateSerieAndModel(string model, string serie)
        {
            // IsNullOrWhiteSpace rejects null, empty and blank strings alike, so a model of "  "
            // throws just as null does.
            if (string.IsNullOrWhiteSpace(model))
            {
                throw new ArgumentException("Model must be non-null and non empty string.");
            }

            if (string.IsNullOrWhiteSpace(serie))
            {
                throw new ArgumentException("Serie must be non-null and non empty string.");
            }
        }

        private void ValidateGeometry(double angle, double roofAngle, double squintAngle, double height, double length,
            double width, double velocity)
        {
            // Each angle must lie in the closed range 0 to 89.9: 89.9 passes, while 89.95, 90 and
            // any negative value throw.
            if (angle < 0 || angle > 89.9)
            {
                throw new ArgumentException(string.Format("{0} range goes from {1} to {2}.", "Angle", 0, 89.9));
            }

            if (roofAngle < 0 || roofAngle > 89.9)
            {
                throw new ArgumentException(string.Format("{0} range goes from {1} to {2}.", "RoofAngle", 0, 89.9));
            }

            if (squintAngle < 0 || squintAngle > 89.9)
            {
                throw new ArgumentException(string.Format("{0} range goes from {1} to {2}.", "SquintAngle", 0,
                    89.9));
            }

            // Height is the only size that may be zero. A zero height then forces the tertiary
            // offset to be zero too, since ValidateOffsets rejects any tertiary magnitude above
            // the height.
            if (height < 0)
            {
                throw new ArgumentException("Height must be a positive or null value.");
            }

            // Length, width and velocity must be strictly positive; a value of zero throws.
            if (length <= 0)
            {
                throw new ArgumentException("Length must be a non null positive value.");
            }

            if (width <= 0)
            {
                throw new ArgumentException("Width must be a non null positive value.");
            }

            if (velocity <= 0)
            {
                throw new ArgumentException("Velocity must be a non null positive value.");
            }
        }

        private void ValidateOffsets(IPhasedArrayWedgeOffset offsets, double transducerSeparation, double height,
            double length, double width)
        {
            // Null offsets are rejected first, before the offset properties are read below.
            if (offsets == null)
            {
                throw new ArgumentNullException(nameof(offsets));
            }

            // The separation must lie in (0, width]: with a width of 30, a separation of 30
            // passes, while 0 or 30.01 throws.
            if (transducerSeparation <= 0 || transducerSeparation > width)
            {
                throw new ArgumentException(
                    "TransducerSeparation must be a non null positive value and be lower or equal to width.");
            }

            // Offsets are checked by magnitude, so their sign is free. The primary bound is
            // strict: with a length of 40, a primary of -39.9 passes and 40 or -40 throws. The
            // secondary and tertiary bounds below accept a magnitude equal to the width or height.
            if (Math.Abs(offsets.Primary) >= length)
            {
                throw new ArgumentException("Primary offset is longer or equal than the Length.");
            }

            if (Math.Abs(offsets.Secondary) > width)
            {
                throw new ArgumentException("Secondary offset is longer than the Width.");
            }

            if (Math.Abs(offsets.Tertiary) > height)
            {
                throw new ArgumentException("Tertiary offset is longer than the Height.");
            }
        }

        public bool Equals(IPhasedArrayDualWedge other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Each field is tested in turn, and the first mismatch returns false. Strings use
            // ordinal equality through the static Equals, so null matches only null.
            if (!Equals(Model, other.Model))
            {
                return false;
            }

            if (!Equals(Serie, other.Serie))
            {
                return false;
            }

            if (!Equals(UserDefinedIdentifier, other.UserDefinedIdentifier))
            {
                return false;
            }

            if (!Damping.Equals(other.Damping))
            {
                return false;
            }

            // Angles, transducer separation, velocity and part diameter use the default tolerance
            // of Comparison.AreApproximatelyEqual.
            if (!Comparison.AreApproximatelyEqual(Angle, other.Angle))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle))
            {
                return false;
            }


            // Height, length and width use the fixed precision _wedgeSizePrecision (0.0001)
            // instead of the default tolerance.
            if (!Comparison.AreApproximatelyEqual(Height, other.Height, _wedgeSizePrecision))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(Length, other.Length, _wedgeSizePrecision))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(Width, other.Width, _wedgeSizePrecision))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(Velocity, other.Velocity))
            {
                return false;
            }

            // Enum comparisons go through the static object Equals, which boxes both values; they
            // match only when the same enum value is stored.
            if (!Equals(ConfigurationType, other.ConfigurationType))
            {
                return false;
            }

            // Offset comparison is delegated to the Equals of the stored PhasedArrayWedgeOffset.
            // Two null offsets count as equal, and a single null offset counts as different.
            if (!Equals(Offset, other.Offset))
            {
                return false;
            }

            if (!Equals(WedgePart, other.WedgePart))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(PartDiameter, other.PartDiameter))
            {
                return false;
            }

            // Shape and the contours are never compared, so two wedges with equal data but
            // different geometry objects are equal.
            return true;
        }

        public bool Equals(PhasedArrayDualWedge other)
        {
            // The typed overload forwards to the interface overload, so both share one set of
            // rules, including returning false for null.
            return Equals((IPhasedArrayDualWedge)other);
        }


        public override bool Equals(object obj)
        {
            // Any object that does not implement IPhasedArrayDualWedge becomes null through the as
            // cast and compares unequal.
            return Equals(obj as IPhasedArrayDualWedge);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is folded in by multiplying the running value by 397 and XORing the
                // field's hash, wrapping on overflow under unchecked. Null strings and a null
                // Offset contribute 0.
                var hashCode = (Model != null ? Model.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Serie != null ? Serie.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (UserDefinedIdentifier != null ? UserDefinedIdentifier.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Damping.GetHashCode();
                hashCode = (hashCode * 397) ^ Angle.GetHashCode();
                hashCode = (hashCode * 397) ^ RoofAngle.GetHashCode();
                hashCode = (hashCode * 397) ^ SquintAngle.GetHashCode();
                hashCode = (hashCode * 397) ^ Height.GetHashCode();
                hashCode = (hashCode * 397) ^ Length.GetHashCode();
                hashCode = (hashCode * 397) ^ Width.GetHashCode();
                hashCode = (hashCode * 397) ^ TransducerSeparation.GetHashCode();
                hashCode = (hashCode * 397) ^ Velocity.GetHashCode();
                hashCode = (hashCode * 397) ^ PartDiameter.GetHashCode();
                hashCode = (hashCode * 397) ^ (int) ConfigurationType;
                hashCode = (hashCode * 397) ^ (int)WedgePart;
                hashCode = (hashCode * 397) ^ (Offset != null ? Offset.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// A static tolerance shared by every instance, used only for the height, length and width
        /// comparisons in Equals.
        /// </summary>
        [NonSerialized]
        private static double _wedgeSizePrecision = 0.0001;

        /// <summary>
        /// Updates the geometry of elements contained in this dual wedge.
        /// </summary>
        /// <param name="specimen">The <see cref="ISpecimen"/> assigned.</param>
        /// <param name="probePositioning">The <see cref="IProbePositioning"/> to calculate the mapping.</param>
        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            // Each geometry object that is present is updated with the same specimen and
            // positioning. A null one is skipped, which is the state after deserialization until
            // the objects are assigned again.
            Shape?.UpdateGeometry(specimen, probePositioning);
            EndContour?.UpdateGeometry(specimen, probePositioning);
            SideContour?.UpdateGeometry(specimen, probePositioning);
            TopContour?.UpdateGeometry(specimen, probePositioning);
        }
    }
}
