using System;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Contains the formation TOFD setup.
    /// </summary>
    public class FormationSetup : IEquatable<FormationSetup>
    {
        /// <summary>The distance between the target and the entry point (in um).</summary>
        public double TofdTargetEntryPointDistance;

        /// <summary>The distance between the target and the back wall (in um).</summary>
        public double TofdTargetBackwallDistance;

        #region Equality members

        /// <summary>
        /// Both distances match within ModelSetup.DoublePrecision rather than exactly. Tolerance
        /// matching is not transitive, and there is no reference-equality shortcut. Null is never
        /// equal.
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

        /// <summary>
        /// Both distances are doubles, so the copy is independent of the original.
        /// </summary>
        public FormationSetup Clone()
        {
            return new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
            };
        }
        #endregion
    }
}
