/*
 * Holds two Tofd target distances, one to the entry point and one to the backwall. Equals compares
 * them within ModelSetup.DoublePrecision, and Clone copies them.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R12.Setup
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

            // There is no same-reference shortcut. Both distances go through
            // Comparison.AreApproximatelyEqual with the shared tolerance, and GroupSetup calls
            // this typed overload directly.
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
