/*
 * Describes a compliance curve by its family, its type and a list of offsets, with value equality
 * that checks the offsets one by one within a tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R50.Setup.Enums;

namespace BusinessSetupHistory.V1_0R50.Setup
{
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        public CurveFamilyType CurveFamily;
        public List<double> Offsets = new List<double>();
        public CurveType CurveType;

        #region Comparison

        public bool Equals(ComplianceSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Different offset counts return false before the loop, which then indexes both lists
            // only up to that shared count.
            if (Offsets.Count() != other.Offsets.Count)
                return false;

            bool ret = CurveFamily == other.CurveFamily;
            ret &= CurveType == other.CurveType;

            // With &=, the loop keeps going after a mismatch but the result stays false; offsets
            // {1, 2} against {1, 3} give true, then false.
            for (int i = 0; i < Offsets.Count(); i++)
            {
                ret &= Comparison.AreApproximatelyEqual(Offsets[i], other.Offsets[i]);
            }

            return ret;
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
