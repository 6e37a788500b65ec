using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// TOFD target distances for a formation, in the setup's length unit.
    /// </summary>
    public class FormationSetup : IEquatable<FormationSetup>
    {
        /// <summary>
        /// Distance from entry point of the specimen top surface to target internal reference plane in mm or inch.
        /// </summary>
        public double TofdTargetEntryPointDistance;

        public double TofdTargetBackwallDistance;

        #region IEquatable

        /// <summary>
        /// Determines whether the specified <see cref="FormationSetup" /> is equal to the current <see
        /// cref="FormationSetup" />.
        /// </summary>
        /// <param name="other">The other formation to check for equality.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
        public bool Equals(FormationSetup other)
        {
            // There is no reference shortcut here; a null other is unequal.
            if (other == null)
            {
                return false;
            }

            // Both distances are compared within ModelSetup.DoublePrecision rather than exactly.
            // Small floating-point differences therefore do not make two formations unequal.
            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance,
                                                    ModelSetup.DoublePrecision);
        }

        #endregion

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>Deep copy of this instance</returns>
        public FormationSetup Clone()
        {
            // Both fields are doubles, so the copy is independent.
            return new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance
            };
        }
    }
}
