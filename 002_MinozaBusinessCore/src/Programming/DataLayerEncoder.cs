using System;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Inspection.Encoder;
using BaseUtil.Net.Math;
using EncoderIdentifier = Minoza.BusinessCore.Mechanical.EncoderIdentifier;

namespace Minoza.BusinessCore.Programming
{
    /// <summary>
    /// Encoder configuration class to represent the encoder configurations of the datalayer.
    /// </summary>
    public class DataLayerEncoder : IDataLayerEncoder, IEquatable<IDataLayerEncoder>
    {
        /// <summary>
        /// Gets or sets the identifier used for this configuration.
        /// </summary>
        public EncoderIdentifier Identifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the encoder is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the encoder type.
        /// </summary>
        public EncoderType Type { get; set; } = EncoderType.Quad;

        /// <summary>
        /// Gets or sets the encoder polarity.
        /// </summary>
        public Polarity Polarity { get; set; }

        /// <summary>
        /// Gets or sets the encoder direction mode.
        /// </summary>
        public DirectionMode DirectionMode { get; set; }

        /// <summary>
        /// Gets or sets the position preset of the encoder.
        /// </summary>
        public uint Preset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the encoder has to be reset when it reaches its step count.
        /// </summary>
        public bool ResetOnCount { get; set; }

        /// <summary>
        /// Gets or sets the encoder step count.
        /// </summary>
        public uint StepCount { get; set; }

        /// <summary>
        /// Gets or sets the tolerance of the encoder.
        /// </summary>
        public double Tolerance { get; set; }

        /// <summary>
        /// Checks that the object is of the same type as this one, and that the property values are equal.
        /// This implementation is based on that of ReSharper, which was slightly improved.
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <returns>True if the other object is equal to this one, false otherwise.</returns>
        protected bool Equals(DataLayerEncoder other)
        {
            // Casting to the interface sends both Equals paths through one field comparison. A
            // null argument reaches the interface overload, which returns false.
            return Equals((IDataLayerEncoder)other);
        }

        /// <summary>
        /// Checks that the object is of the same type as this one, and that the property values are equal.
        /// </summary>
        /// <remarks>This implementation was generated with Resharper 10.</remarks>
        public bool Equals(IDataLayerEncoder other)
        {
            // Tolerance uses a relative comparison with 1e-11, so values that differ only by
            // floating-point rounding count as equal. Every other field must match exactly.
            return !ReferenceEquals(null, other) &&
                   Equals(Identifier, other.Identifier) &&
                   Enabled == other.Enabled &&
                   Type == other.Type &&
                   Polarity == other.Polarity &&
                   DirectionMode == other.DirectionMode &&
                   Preset == other.Preset &&
                   ResetOnCount == other.ResetOnCount &&
                   StepCount == other.StepCount &&
                   RelativeComparison.CheckEqual(Tolerance, other.Tolerance, 1e-11);
        }

        /// <summary>
        /// Checks that the object is of the same type as this one, and that the property values are equal.
        /// This implementation is based on that of ReSharper, which was slightly improved.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>True if the other object is equal to this one, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type match is required here, so a derived type never equals this one
            // through object.Equals. The interface overload above has no such check and compares
            // the fields directly.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((DataLayerEncoder)obj);
        }

        /// <summary>
        /// Computes the hash for this object using the properties of the class.
        /// </summary>
        public override int GetHashCode()
        {
            // Unchecked lets the multiply by 397 wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                // A null Identifier adds 0. Tolerance is truncated to int, so tolerances that
                // differ only in the fraction, such as 0.2 and 0.7, give the same hash. This fits
                // Equals treating close tolerances as equal.
                return ((((((((((((((((Identifier != null ? Identifier.GetHashCode() : 0) * 397) ^ Enabled.GetHashCode()) * 397) ^ (int)Type) * 397) ^ (int)Polarity) * 397) ^ (int)DirectionMode) * 397) ^ (int)Preset) * 397) ^ ResetOnCount.GetHashCode()) * 397) ^ (int)StepCount) * 397) ^ (int)Tolerance;
            }
        }
    }
}
