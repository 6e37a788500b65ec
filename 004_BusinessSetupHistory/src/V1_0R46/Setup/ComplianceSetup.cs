/*
 * Holds the compliance curve settings of a group, which are the curve family, the curve type and a
 * list of offsets, and compares them by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        public CurveFamilyType CurveFamily;

        /// <summary>
        /// Type of the alarm curves in % FSH. Shall be a Define value.
        /// </summary>
        public CurveType CurveType;

        public List<double> Offsets = new List<double>();

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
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

            // Lists of different lengths return early, which also keeps the index loop below
            // within the bounds of other.Offsets.
            if (Offsets.Count() != other.Offsets.Count)
            {
                return false;
            }

            var areEqual = CurveFamily == other.CurveFamily &&
                           CurveType == other.CurveType;

            // Offsets are paired by position and compared with the default tolerance. The loop
            // keeps running after a mismatch, and the result is false if any pair differs. Two
            // empty lists leave only the enum checks. For example, {1.0, 2.0} against {1.0, 2.5}
            // fails at index 1.
            for (int i = 0; i < Offsets.Count(); i++)
            {
                areEqual &= Comparison.AreApproximatelyEqual(Offsets[i], other.Offsets[i]);
            }

            return areEqual;
        }

        public override bool Equals(object other)
        {
            var p = other as ComplianceSetup;
            return Equals(p);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
