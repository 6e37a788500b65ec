/*
 * Holds two TOFD target distances, compares them within ModelSetup.DoublePrecision rather than
 * exactly, and copies them member by member.
 */
using System;
using ModelSetupHistory.V1_0R14.Setup.Enums;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R14.Setup
{
    public class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;

        public double TofdTargetBackwallDistance;

        /// <summary>
        /// Only this typed Equals exists. Without Equals(object) and GetHashCode overrides,
        /// object.Equals and hashed collections fall back to reference identity.
        /// </summary>
        public bool Equals(FormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision);
        }

        public FormationSetup Clone()
        {
            return new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance
            };
        }
    }
}
