/*
 * Holds a curve family, a curve type and a list of offsets. Two setups are equal when both enums
 * match and the offsets match pairwise.
 */
namespace BusinessSetupHistory.V1_0R42.Setup
{
    using BaseUtil.Net.Math;
    using BusinessSetupHistory.V1_0R42.Setup.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        public CurveFamilyType CurveFamily;

        public CurveType CurveType;

        public List<double> Offsets = new List<double>();

        public bool Equals(ComplianceSetup other)
        {
            if (other == null) { return false; }
            if (Object.ReferenceEquals(this, other)) { return true; }

            // Comparing the counts first keeps other.Offsets[i] in range in the loop below.
            bool areEqual = this.Offsets.Count() == other.Offsets.Count;
            if (!areEqual) { return false; }

            areEqual &= this.CurveFamily == other.CurveFamily
                        && this.CurveType == other.CurveType;

            // The loop never exits early. Each pair uses the AreApproximatelyEqual overload that
            // takes no tolerance argument, not BusinessSetup.DoublePrecision.
            for (int i = 0; i < this.Offsets.Count(); i++)
            {
                areEqual &= Comparison.AreApproximatelyEqual(this.Offsets[i], other.Offsets[i]);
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
