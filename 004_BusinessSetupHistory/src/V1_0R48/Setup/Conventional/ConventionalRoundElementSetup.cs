namespace BusinessSetupHistory.V1_0R48.Setup.Conventional
{
    using System;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for a conventional transducer round element
    /// </summary>
    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ConventionalRoundElementSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Diameter alone decides equality, within 1e-14. The parent transducer compares this
            // element through object.Equals, so two absent round elements count as equal.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return other is ConventionalRoundElementSetup setup && Equals(setup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The transducer element Diameter, expressed in milimeter (mm)
        /// </summary>
        public double Diameter;
    }
}
