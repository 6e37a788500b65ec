/*
 * Holds a curve family, a curve type and a list of offsets. Equals requires both enums to match
 * exactly and the offsets to match pairwise, in order, within the comparison helper's default
 * tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        public CurveFamilyType CurveFamily;
        public CurveType CurveType;
        public List<double> Offsets = new List<double> { };

        #region IEquatable
        public bool Equals(ComplianceSetup other)
        {
            // Check for null reference
            if (other is null) return false;

            // Check for same reference
            if (ReferenceEquals(this, other)) return true;

            // Check for same length
            if (Offsets.Count() != other.Offsets.Count) return false;

            // The counts already match, so indexing other.Offsets in the loop below stays in
            // range. For example, offsets {1, 2} against {1, 2, 3} were already rejected by the
            // count check.
            var equals = CurveFamily == other.CurveFamily &&
                   CurveType == other.CurveType;

            // Check for relative equality
            for (int i = 0; i < Offsets.Count(); i++)
                equals &= Comparison.AreApproximatelyEqual(Offsets[i], other.Offsets[i]);

            return equals;
        }

        public override bool Equals(object other) => Equals(other as ComplianceSetup);

        public override int GetHashCode() => base.GetHashCode();
        #endregion
    }
}
