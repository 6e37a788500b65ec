/*
 * Holds a compliance curve as a family, a curve type and a list of offsets. Its value equality
 * needs equal list lengths, equal enums and offsets that match pair by pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Enums;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        public List<double> Offsets;
        public CurveFamilyType CurveFamily;
        public CurveType CurveType;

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

            // A length mismatch returns false at once, for example offsets [0.0] against [0.0,
            // 1.0]. Two empty lists with the same family and type are equal.
            if (this.Offsets.Count() == other.Offsets.Count)
            {
                var equal = this.CurveFamily == other.CurveFamily
                            && this.CurveType == other.CurveType;

                for (int index = 0; index < this.Offsets.Count(); index++)
                {
                    // Offsets use the comparison's default tolerance, not DoublePrecision, and the
                    // loop visits every index even after a mismatch.
                    equal &= Comparison.AreApproximatelyEqual(this.Offsets[index], other.Offsets[index]);
                }

                return equal;
            }

            return false;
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
