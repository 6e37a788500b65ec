/*
 * Holds two TOFD target distances and compares them within a tolerance rather than exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R20.Setup
{
    public class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;

        public bool Equals(FormationSetup other)
        {
            if (other == null)
            {
                return false;
            }
            // Both distances pass ModelSetup.DoublePrecision (1E-14) as the tolerance to
            // Comparison.AreApproximatelyEqual. There is no reference shortcut, so every call runs
            // both comparisons.
            return
               Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
               Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision);
        }

        /// <summary>
        /// Copies the two doubles directly, so the copy compares equal to its source.
        /// </summary>
        public FormationSetup Clone()
        {
            return new FormationSetup()
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance
            };
        }
    }
}
