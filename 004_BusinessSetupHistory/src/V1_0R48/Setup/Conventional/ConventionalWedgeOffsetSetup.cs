namespace BusinessSetupHistory.V1_0R48.Setup.Conventional
{
    using System;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for a conventional wedge offset
    /// </summary>
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // All three offsets in millimetres use a 1e-14 tolerance, unlike the phased-array
            // offset, which uses the library default.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // The pattern match rejects null and other types before the typed comparison.
            return other is ConventionalWedgeOffsetSetup setup && Equals(setup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The primary offset, expressed in milimeter (mm)
        /// </summary>
        public double Primary;

        /// <summary>
        /// The secondary offset, expressed in milimeter (mm)
        /// </summary>
        public double Secondary;

        /// <summary>
        /// The tertiary offset, expressed in milimeter (mm)
        /// </summary>
        public double Tertiary;
    }
}
