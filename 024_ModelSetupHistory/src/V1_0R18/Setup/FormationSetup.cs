/*
 * Holds two distances for a TOFD target, one to the entry point and one to the backwall. Equality
 * compares both with a tolerance instead of exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R18.Setup
{
    public class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;

        /// <summary>
        /// There is no reference shortcut here. Each distance goes through
        /// Comparison.AreApproximatelyEqual with the shared ModelSetup.DoublePrecision of 1e-14.
        /// </summary>
        public bool Equals(FormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance,
                       ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance,
                       ModelSetup.DoublePrecision);
        }

        public FormationSetup Clone()
        {
            return new FormationSetup { TofdTargetEntryPointDistance = TofdTargetEntryPointDistance, TofdTargetBackwallDistance = TofdTargetBackwallDistance };
        }
    }
}
