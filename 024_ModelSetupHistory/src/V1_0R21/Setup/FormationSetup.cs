/*
 * Holds two TOFD target distances, entry point and backwall. Equals compares each through
 * Comparison.AreApproximatelyEqual with ModelSetup.DoublePrecision rather than exact ==, and
 * returns false for null. There is no reference shortcut, so both comparisons run even for the
 * same instance. Clone copies both values.
 */
using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R21.Setup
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

            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision);
        }

        public FormationSetup Clone()
        {
            return new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
            };
        }
    }
}
