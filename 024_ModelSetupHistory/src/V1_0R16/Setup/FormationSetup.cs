/*
 * Holds the two Tofd target distances and compares them with Comparison.AreApproximatelyEqual
 * using ModelSetup.DoublePrecision instead of exact equality.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup
{
    public class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;

        public double TofdTargetBackwallDistance;

        /// <summary>
        /// Only this typed Equals is defined; Equals(object) and GetHashCode are inherited from
        /// object, so untyped comparisons go by reference. A null argument returns false, and there
        /// is no same-reference shortcut.
        /// </summary>
        public bool Equals(FormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision);
        }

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
