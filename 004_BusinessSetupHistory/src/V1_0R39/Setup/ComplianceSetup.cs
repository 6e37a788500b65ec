/*
 * Holds a list of offsets with a curve family and curve type. Two instances are compared by both
 * enums and by each offset, position by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        public List<double> Offsets = new List<double>();
        public CurveFamilyType CurveFamily;
        public CurveType CurveType;
        
        public bool Equals(ComplianceSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Lists of different length fail at once, which also keeps the indexed loop below
            // within other.Offsets.
            if (Offsets.Count() != other.Offsets.Count)
                return false;
            var result = CurveFamily == other.CurveFamily && CurveType == other.CurveType;
            for (var i = 0; i < Offsets.Count(); i++)
            {
                // Offsets use the two-argument form of AreApproximatelyEqual rather than
                // BusinessSetup.DoublePrecision. The loop keeps running after a mismatch because
                // result is only ANDed.
                result &= Comparison.AreApproximatelyEqual(Offsets[i], other.Offsets[i]);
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
