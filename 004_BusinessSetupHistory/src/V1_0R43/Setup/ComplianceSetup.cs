/*
 * Holds a list of offsets with a curve family and a curve type, and compares two setups by value:
 * both enums must match exactly, and the offsets must have the same count and agree pair by pair
 * in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using Enums = BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        public List<double> Offsets = new List<double>();
        public Enums.CurveFamilyType CurveFamily;
        public Enums.CurveType CurveType;

        #region Equals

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

            // Checking the lengths first keeps the indexed loop below within the bounds of
            // other.Offsets. Two empty lists pass, which leaves only the enum comparison.
            if (Offsets.Count() != other.Offsets.Count)
            {
                return false;
            }

            var isEqual = CurveFamily == other.CurveFamily && CurveType == other.CurveType;

            // The loop never stops early. Once any pair is reported unequal, &= keeps isEqual
            // false, so a mismatch at the first of three offsets still runs the other two
            // comparisons. No tolerance is passed here, so the helper's default applies.
            for (var index = 0; index < Offsets.Count(); index++)
            {
                isEqual &= Comparison.AreApproximatelyEqual(Offsets[index], other.Offsets[index]);
            }

            return isEqual;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ComplianceSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
