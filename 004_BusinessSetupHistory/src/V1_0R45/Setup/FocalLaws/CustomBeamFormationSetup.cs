/*
 * Holds only a focus depth. Two instances are equal when their depths match under the two-argument
 * Comparison.AreApproximatelyEqual, whose tolerance is set inside Comparison rather than here.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R45.Setup.FocalLaws
{
    public class CustomBeamFormationSetup : System.IEquatable<CustomBeamFormationSetup>
    {
        public double FocusDepth;

        /// <summary>
        /// Null gives false and the same reference gives true before any value is read.
        /// </summary>
        public bool Equals(CustomBeamFormationSetup other)
        {
            var result = true;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            result &= Comparison.AreApproximatelyEqual(this.FocusDepth, other.FocusDepth);
            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CustomBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so all instances share one hash code.
            return 0;
        }
    }
}
