namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using BaseUtil.Net.Math;

    /// <summary>Setup parameters about formation technique only needed for debugging</summary>
    public class FormationSetup: IEquatable<FormationSetup> {
        ///<summary>Current target entry point for TOFD formation technique</summary>
        public double TofdTargetEntryPointDistance;

        ///<summary>Current target backwall cycle 1 for TOFD formation technique</summary>
        public double TofdTargetBackwallDistance;

        ///<summary>Compare current formation setup to other</summary>
        public bool Equals(FormationSetup other) {
            // There is no ReferenceEquals shortcut and no Equals(object) override. Other setups
            // reach this through the typed overload.
            if (other == null) {
                return false;
            }
            // Both distances are compared with Comparison.AreApproximatelyEqual and the tolerance
            // ModelSetup.DoublePrecision (1e-14), not with ==.
            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance,
                                                    ModelSetup.DoublePrecision);
        }

        ///<summary>Clone formation setup</summary>
        public FormationSetup Clone()
                            => new FormationSetup {
                                                      TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                                                      TofdTargetBackwallDistance = TofdTargetBackwallDistance
                                                  };
    }
}
