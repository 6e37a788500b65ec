/*
 * Holds a compliance curve's family, type and offset list, and compares two compliance setups by
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Enums;

namespace BusinessSetupHistory.V1_0R37.Setup
{
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        public bool Equals(ComplianceSetup other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            // The counts are checked first so the loop below can index other.Offsets without
            // running past its end.
            if (Offsets.Count() != other.Offsets.Count) return false;

            bool ok = (CurveFamily == other.CurveFamily) && (CurveType == other.CurveType);
            // Because ok is combined with &=, the loop visits every offset even after a mismatch;
            // offsets are compared by position, so the same values in another order are unequal.
            for (int i = 0; i < Offsets.Count(); i++)
            {
                // No tolerance is passed here, so this uses the default of
                // Comparison.AreApproximatelyEqual instead of BusinessSetup.DoublePrecision.
                ok &= Comparison.AreApproximatelyEqual(Offsets[i], other.Offsets[i]);
            }
            return ok;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as ComplianceSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public CurveFamilyType CurveFamily;
        public CurveType CurveType;
        public List<double> Offsets = new List<double>();
    }
}
