/*
 * Describes a compliance curve by its family, its type and a list of offsets, and compares two
 * setups by these values, matching offsets pairwise within an approximate tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        public CurveFamilyType CurveFamily;
        public CurveType CurveType;

        public List<double> Offsets = new List<double>();

        public bool Equals(ComplianceSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A count mismatch returns early, which also keeps the indexed loop below within the
            // bounds of other.Offsets.
            if (Offsets.Count() != other.Offsets.Count)
            {
                return false;
            }

            bool equal = CurveFamily == other.CurveFamily && CurveType == other.CurveType;

            for (int i = 0; i < Offsets.Count(); i++)
            {
                // Every pair is checked, and the results are ANDed: [1.0, 2.0] against [1.0, 2.5]
                // yields false even when family and type match.
                equal &= Comparison.AreApproximatelyEqual(Offsets[i], other.Offsets[i]);
            }
            return equal;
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
