namespace BusinessSetupHistory.V1_0R48.Setup.Conventional
{
    using System;

    /// <summary>
    /// Setup for a conventional beam
    /// </summary>
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ConventionalBeamSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // These use double.Equals, not a tolerance, so values must match exactly, except that
            // NaN equals NaN and 0.0 equals -0.0. For example, 45.0° against 45.0000001° counts as
            // a change.
            return RefractedAngle.Equals(other.RefractedAngle) &&
                PrimaryOffset.Equals(other.PrimaryOffset) &&
                   SecondaryOffset.Equals(other.SecondaryOffset);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as ConventionalBeamSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The beam angle refracted in the part (relative to vertical), expressed in degree (°)
        /// </summary>
        public double RefractedAngle;

        /// <summary>
        /// Beam exit point from the wedge along its length in the direction of wave propagation, expressed in milimeter (mm)
        /// </summary>
        public double PrimaryOffset;

        /// <summary>
        /// Beam exit point from the wedge in the direction perpendicular to Primary Offset, expressed in milimeter (mm)
        /// </summary>
        public double SecondaryOffset;
    }
}
