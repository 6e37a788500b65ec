namespace BusinessSetupHistory.V1_0R48.Setup.Conventional
{
    using System;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for a conventional transducer rectangular element
    /// </summary>
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Both dimensions in millimetres use a 1e-14 tolerance. The parent transducer compares
            // this element through a null-tolerant object.Equals.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Null or another type fails the pattern match and returns false.
            return other is ConventionalRectangularElementSetup setup && Equals(setup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The transducer element length is in the refracted shear transmitted at 90 degrees is considered, expressed in milimeter (mm)
        /// </summary>
        public double Length;

        /// <summary>
        /// The transducer element width is in the refracted shear transmitted at 90 degrees is considered (that is, perpendicular to the length), expressed in milimeter (mm)
        /// </summary>
        public double Width;
    }
}
