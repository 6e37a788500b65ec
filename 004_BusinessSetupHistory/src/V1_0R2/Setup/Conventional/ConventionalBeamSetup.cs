/*
 * Holds a refracted angle and two offsets for a conventional beam and compares them as values:
 * both Equals overloads end in the typed one, which checks the three fields.
 */
using System;

namespace BusinessSetupHistory.V1_0R2.Setup.Conventional
{
    /// <summary>
    /// Setup of the conventional beam
    /// </summary>
    public class ConventionalBeamSetup: IEquatable<ConventionalBeamSetup>
    {
        /// <summary>
        /// Refracted angle
        /// </summary>
        public double RefractedAngle;
        /// <summary>
        /// Primary offset
        /// </summary>
        public double PrimaryOffset;
        /// <summary>
        /// Secondary offset
        /// </summary>
        public double SecondaryOffset;

        /// <inheritdoc />
        public bool Equals(ConventionalBeamSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Unlike the other setups, these doubles are compared exactly with double.Equals and
            // no tolerance; double.Equals also counts NaN as equal to NaN.
            return RefractedAngle.Equals(other.RefractedAngle) &&
                   PrimaryOffset.Equals(other.PrimaryOffset) &&
                   SecondaryOffset.Equals(other.SecondaryOffset);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // The as cast turns any other type into null, which the typed overload rejects.
            return Equals(obj as ConventionalBeamSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
