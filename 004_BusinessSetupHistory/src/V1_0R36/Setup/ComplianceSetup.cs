/*
 * Holds a compliance curve description, a curve family, a curve type and a list of offsets, and
 * compares two such setups by value. Offsets are matched position by position with the approximate
 * numeric comparison.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class ComplianceSetup :  System.IEquatable<ComplianceSetup>
    {
        public List<double> Offsets;
        public CurveFamilyType CurveFamily;
        public CurveType CurveType;

        public bool Equals(ComplianceSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Counts are checked first so the loop below never indexes past the end of
            // other.Offsets; both lists must be non-null.
            if (Offsets.Count() != other.Offsets.Count)
            {
                return false;
            }

            var result = CurveFamily == other.CurveFamily && CurveType == other.CurveType;

            // Order matters: [1.0, 2.0] against [2.0, 1.0] fails even though the values are the
            // same.
            for (var i = 0; i < Offsets.Count(); i++)
            {
                result = result && Comparison.AreApproximatelyEqual(Offsets[i], other.Offsets[i]);
            }

            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ComplianceSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
