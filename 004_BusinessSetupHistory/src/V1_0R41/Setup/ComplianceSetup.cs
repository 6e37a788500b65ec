/*
 * Holds a compliance curve choice, made of a family and a type, together with a list of numeric
 * offsets. Two setups are equal only when the family and type match and the offset lists have the
 * same count and agree pairwise within tolerance at every index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.TotalFocusingMethod;
using Enums =  BusinessSetupHistory.V1_0R41.Setup.Enums;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    /// <summary>
    /// Context setup for Compliance.
    /// </summary>
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        /// <summary>
		/// Gets or sets the Curve Family
		/// </summary>
        public Enums.CurveFamilyType CurveFamily;

        /// <summary>
        /// Gets or sets the Curve Type
        /// </summary>
        public Enums.CurveType CurveType;

        /// <summary>
        /// Gets or sets the list of Offsets
        /// </summary>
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

            // A count mismatch returns early, which also keeps the loop below inside
            // other.Offsets; for example, 3 offsets against 2 returns false before any element is
            // read.
            if (Offsets.Count() != other.Offsets.Count)
            {
                return false;
            }

            bool areEqual = (CurveFamily == other.CurveFamily)
                            && (CurveType == other.CurveType);

            for (int offsetIndex = 0; offsetIndex < Offsets.Count(); offsetIndex++)
            {
                // Offsets use the two-argument AreApproximatelyEqual, not
                // BusinessSetup.DoublePrecision. The loop runs to the end even after a mismatch,
                // because &= keeps false once it is set. Two empty lists compare equal when family
                // and type match.
                areEqual &= (Comparison.AreApproximatelyEqual(Offsets[offsetIndex], other.Offsets[offsetIndex]));
            }

            return areEqual;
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
