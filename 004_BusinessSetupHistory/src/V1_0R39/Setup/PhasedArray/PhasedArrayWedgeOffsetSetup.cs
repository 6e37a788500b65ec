/*
 * Holds the three offsets of a wedge, in millimeters per their doc comments, and compares them
 * with Comparison.AreApproximatelyEqual at its default tolerance, since no tolerance is passed.
 * Both wedge setup types compare their Offset through this equality.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        #region Public Methods
        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All three offsets must match, and && stops at the first one that differs.
            return (Comparison.AreApproximatelyEqual(Primary, other.Primary))
                   && (Comparison.AreApproximatelyEqual(Secondary, other.Secondary))
                   && (Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary));
        }

        public override bool Equals(Object obj)
        {
            PhasedArrayWedgeOffsetSetup toCompare = obj as PhasedArrayWedgeOffsetSetup;
            return toCompare != null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Public Fields
        /// <summary>
        /// in millimeters.
        /// </summary>
        public double Primary;

        /// <summary>
        /// in millimeters.
        /// </summary>
        public double Secondary;

        /// <summary>
        /// line of emission in millimeters.
        /// </summary>
        public double Tertiary;
        #endregion
    }
}
