namespace BusinessSetupHistory.V1_0R48.Setup.Conventional
{
    using System;
    using BaseUtil.Net.Math;
    using Enums;

    /// <summary>
    /// Setup for a conventional transducer
    /// </summary>
    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ConventionalTransducerSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // ModelName and Serie may be null on either side; two nulls count as equal.
            // SerialNumber and both element setups go through object.Equals and may be null on
            // either side. String matches are ordinal and case-sensitive, and Frequency uses 1e-14.
            return string.Equals(ModelName, other.ModelName) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                   Equals(RectangularElement, other.RectangularElement) &&
                   Equals(RoundElement, other.RoundElement);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return other is ConventionalTransducerSetup setup && Equals(setup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Type of transducer
        /// </summary>
        public string ModelName;

        /// <summary>
        /// Identifier of the instrument series (optional)
        /// </summary>
        public string Serie;

        /// <summary>
        /// Owner's serial number of the transducer
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// The transducer center frequency, expressed in milliHertz (mHz)
        /// </summary>
        public double Frequency;

        /// <summary>
        /// Setup for a rectangular element
        /// </summary>
        public ConventionalRectangularElementSetup RectangularElement;

        /// <summary>
        /// Setup for a round element
        /// </summary>
        public ConventionalRoundElementSetup RoundElement;
    }
}
