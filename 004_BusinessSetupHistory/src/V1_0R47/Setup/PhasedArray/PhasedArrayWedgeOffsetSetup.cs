namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    using System;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for a phased array wedge offset
    /// </summary>
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // All three offsets, in millimetres, use the default tolerance of
            // Comparison.AreApproximatelyEqual. The parent wedge setup reaches this method through
            // a null-tolerant object.Equals.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // The pattern match returns false for null and for any other type before the typed
            // comparison runs.
            return obj is PhasedArrayWedgeOffsetSetup setup && Equals(setup);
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
