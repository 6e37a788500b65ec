/*
 * Models a dual-element phased-array wedge and compares wedges by value. The full constructor
 * checks the names, then the angles and sizes, then the transducer separation and offsets. It
 * throws ArgumentException, or ArgumentNullException for missing offsets, before any property is
 * assigned. The copy constructor and the property setters skip these checks. Equality uses a fixed
 * 0.0001 tolerance for the three sizes and Comparison's default tolerance for the other doubles.
 * GetHashCode mixes the fields by multiplying by 397 and XOR-ing. IsDual returns true here, while
 * PhasedArrayWedge returns false.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using BaseUtil.Net.Math;
    using Minoza.Model.Probe;

    [Serializable]
    public class PhasedArrayDualWedge : PhasedArrayWedgeBase, IPhasedArrayDualWedge, IEquatable<IPhasedArrayDualWedge>, IEquatable<PhasedArrayDualWedge>
    {
        /// <summary>
        /// Tolerance passed to Comparison.AreApproximatelyEqual for Height, Length and Width in
        /// Equals. It is static, so changing it affects every instance at once.
        /// </summary>
        [NonSerialized]
        private static double _wedgeSizePrecision = 0.0001;        

        public bool Damping
        {
            get; set;
        }

        public double RoofAngle
        {
            get; set;
        }

        public double SquintAngle
        {
            get; set;
        }

        public double TransducerSeparation
        {
            get; set;
        }

        public ProbeConfigurationType ConfigurationType
        {
            get; set;
        }

        /// <summary>
        /// Computed rather than stored, so XmlIgnore keeps it out of XML output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override bool IsDual
        {
            get
            {
                return true;
            }
        }

        public PhasedArrayDualWedge()
        {            
        }

        /// <summary>
        /// Copies the five dual-only values as they are, with none of the range checks the full
        /// constructor runs, so an out-of-range source wedge is copied unchanged.
        /// </summary>
        public PhasedArrayDualWedge(IPhasedArrayDualWedge wedge)
            : base(wedge)
        {
            this.Damping = wedge.Damping;
            this.RoofAngle = wedge.RoofAngle;
            this.SquintAngle = wedge.SquintAngle;
            this.TransducerSeparation = wedge.TransducerSeparation;
            this.ConfigurationType = wedge.ConfigurationType;
        }

        /// <summary>
        /// Every argument is checked before anything is assigned, so a rejected argument leaves no
        /// partly built wedge. Checks run in a fixed order and the first failure is the one
        /// reported: an empty model together with a negative length reports the model error.
        /// </summary>
        public PhasedArrayDualWedge(
            string model,
            string serie,
            double angle,
            double roofAngle,
            double squintAngle,
            double height,
            double length,
            double width,
            double transducerSeparation,
            double velocity,
            ProbeConfigurationType configurationType,
            IPhasedArrayWedgeOffset offsets,
            bool damping,
            double diameter,
            WedgePartType wedgePart)
        {
            this.ValidateSerieAndModel(model, serie);
            this.ValidateGeometry(angle, roofAngle, squintAngle, height, length, width, velocity);
            this.ValidateOffsets(offsets, transducerSeparation, height, length, width);

            this.Model = model;
            this.Serie = serie;

            this.Damping = damping;
            this.Angle = angle;
            this.RoofAngle = roofAngle;
            this.SquintAngle = squintAngle;
            this.Height = height;
            this.Length = length;
            this.Width = width;
            this.TransducerSeparation = transducerSeparation;
            this.Velocity = velocity;
            this.ConfigurationType = configurationType;
            // Stores a new PhasedArrayWedgeOffset built from the argument's three values, so later
            // changes to the caller's object do not reach this wedge.
            this.Offset = offsets == null ? null : new PhasedArrayWedgeOffset(offsets);
            this.PartDiameter = diameter;
            this.WedgePart = wedgePart;
        }

        /// <summary>
        /// Rejects null, empty and whitespace-only names alike: "  " fails the same way as null.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "We have to stick to the interface definition.")]
        private void ValidateSerieAndModel(string model, string serie)
        {
            if (string.IsNullOrWhiteSpace(model))
            {
                throw new ArgumentException("Model must be non-null and non empty string.");
            }

            if (string.IsNullOrWhiteSpace(serie))
            {
                throw new ArgumentException("Serie must be non-null and non empty string.");
            }
        }

        /// <summary>
        /// Each angle must lie in [0, 89.9], inclusive at both ends: 89.9 passes, while 90 or -0.1
        /// throws. Height may be 0, but Length, Width and Velocity must be strictly positive.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "We have to stick to the interface definition.")]
        private void ValidateGeometry(double angle, double roofAngle, double squintAngle, double height, double length, double width, double velocity)
        {
            if (angle < 0d || angle > 89.9)
            {
                throw new ArgumentException(string.Format("{0} range goes from {1} to {2}.", "Angle", 0d, 89.9));
            }

            if (roofAngle < 0d || roofAngle > 89.9)
            {
                throw new ArgumentException(string.Format("{0} range goes from {1} to {2}.", "RoofAngle", 0d, 89.9));
            }

            if (squintAngle < 0d || squintAngle > 89.9)
            {
                throw new ArgumentException(string.Format("{0} range goes from {1} to {2}.", "SquintAngle", 0d, 89.9));
            }

            if (height < 0)
            {
                throw new ArgumentException("Height must be a positive or null value.");
            }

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

        /// <summary>
        /// Separation must lie in (0, width]: with a width of 20, a separation of 20 passes and
        /// 20.01 throws. The Primary bound is strict while the other two are inclusive, and all
        /// three compare absolute values. With a length of 40, a Primary of ±40 throws; with a
        /// width of 20, a Secondary of -20 passes. A Height of 0 forces Tertiary to be 0.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "We have to stick to the interface definition.")]
        private void ValidateOffsets(IPhasedArrayWedgeOffset offsets,
            double transducerSeparation,
            double height,
            double length,
            double width)
        {
            // Runs first so the offset reads below never dereference null.
            if (offsets == null)
            {
                throw new ArgumentNullException("offsets");
            }

            if (transducerSeparation <= 0 || transducerSeparation > width)
            {
                throw new ArgumentException("TransducerSeparation must be a non null positive value and be lower or equal to width.");
            }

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

        /// <summary>
        /// Stops at the first field that differs. The static Equals calls treat two null strings as
        /// equal. Offset equality is handed to the stored offset object's own Equals(object).
        /// </summary>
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

            return (Equals(this.Model, other.Model))
                && (Equals(this.Serie, other.Serie))
                && (Equals(this.UserDefinedIdentifier, other.UserDefinedIdentifier))
                && (this.Damping.Equals(other.Damping))
                && (Comparison.AreApproximatelyEqual(this.Angle, other.Angle))
                && (Comparison.AreApproximatelyEqual(this.RoofAngle, other.RoofAngle))
                && (Comparison.AreApproximatelyEqual(this.SquintAngle, other.SquintAngle))
                && (Comparison.AreApproximatelyEqual(this.Height, other.Height, _wedgeSizePrecision))
                && (Comparison.AreApproximatelyEqual(this.Length, other.Length, _wedgeSizePrecision))
                && (Comparison.AreApproximatelyEqual(this.Width, other.Width, _wedgeSizePrecision))
                && (Comparison.AreApproximatelyEqual(this.TransducerSeparation, other.TransducerSeparation))
                && (Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity))
                && (Equals(this.ConfigurationType, other.ConfigurationType))
                && (Equals(this.Offset, other.Offset))
                && (Equals(this.WedgePart, other.WedgePart))
                && (Comparison.AreApproximatelyEqual(this.PartDiameter, other.PartDiameter));
        }

        /// <summary>
        /// Routes through the interface overload so all three Equals entry points share one
        /// comparison.
        /// </summary>
        public bool Equals(PhasedArrayDualWedge other)
        {
            return this.Equals(other as IPhasedArrayDualWedge);
        }

        /// <summary>
        /// Any object implementing IPhasedArrayDualWedge can compare equal, not only this class;
        /// any other object gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as IPhasedArrayDualWedge);
        }

        /// <summary>
        /// unchecked lets the repeated multiplication by 397 wrap on overflow instead of throwing,
        /// even when the build checks arithmetic. Null strings and a null Offset contribute 0, and
        /// enums contribute their integer value.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (this.Model != null ? this.Model.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Serie != null ? this.Serie.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (UserDefinedIdentifier != null ? UserDefinedIdentifier.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.Damping.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Angle.GetHashCode();
                hashCode = (hashCode * 397) ^ this.RoofAngle.GetHashCode();
                hashCode = (hashCode * 397) ^ this.SquintAngle.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Height.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Length.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Width.GetHashCode();
                hashCode = (hashCode * 397) ^ this.TransducerSeparation.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Velocity.GetHashCode();
                hashCode = (hashCode * 397) ^ this.PartDiameter.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)ConfigurationType;
                hashCode = (hashCode * 397) ^ (int)this.WedgePart;
                hashCode = (hashCode * 397) ^ (Offset != null ? Offset.GetHashCode() : 0);

                return hashCode;
            }
        }
    }
}
