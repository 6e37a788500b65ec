using System;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Equals and GetHashCode use the same two fields, so an unchanged instance can serve as a key
    /// in a set or dictionary.
    /// </summary>
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        /// <summary>
        /// Gets or sets the axis
        /// </summary>
        public EncoderAxis Axis;

        /// <summary>
        /// Gets or sets the encoder identifier (this is the one specified in a EncoderSetup instance attached to the same specimen setup and not an index in a table).
        /// </summary>
        public uint EncoderIdentifier;

        /// <inheritdoc />
        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((InspectionEncoderSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // unchecked so that casting an identifier above int.MaxValue, or the multiplication,
            // wraps instead of throwing.
            unchecked
            {
                // ReSharper disable NonReadonlyMemberInGetHashCode
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
                // ReSharper restore NonReadonlyMemberInGetHashCode
            }
        }
    }
}
