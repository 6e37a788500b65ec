/*
 * Holds a refracted angle and primary and secondary offsets, and compares two such values field by
 * field for exact equality.
 */
using System;

namespace BusinessSetupHistory.V1_0R5.Setup.Conventional
{
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        public double RefractedAngle;

        public double PrimaryOffset;

        public double SecondaryOffset;

        #region Implementation of IEquatable<ConventionalBeamSetup>

        /// <summary>
        /// Unlike the sibling setups, this compares the three doubles with double.Equals, which
        /// means an exact match with no tolerance. double.Equals also treats NaN as equal to NaN,
        /// so two NaN angles still match.
        /// </summary>
        public bool Equals(ConventionalBeamSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                RefractedAngle.Equals(other.RefractedAngle) &&
                PrimaryOffset.Equals(other.PrimaryOffset) &&
                SecondaryOffset.Equals(other.SecondaryOffset);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            return Equals(obj as ConventionalBeamSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
