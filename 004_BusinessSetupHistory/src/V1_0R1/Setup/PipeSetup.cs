/*
 * Describes a pipe by material, inner and outer radius, length, angular opening, scan orientation,
 * an optional weld and its counterbores, with value equality in which doubles match within
 * BusinessSetup.DoublePrecision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R1.Setup.Enums;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public bool Equals(PipeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static Equals lets a missing weld match another missing weld and calls the
            // weld's Equals only when both are set. Counterbores must match in count and order.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius,
                       BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius,
                       BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening,
                       BusinessSetup.DoublePrecision) &&
                   ScanOrientation == other.ScanOrientation &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Hashes the scan orientation and the counterbore count, both compared exactly; for
            // example, orientation value 1 with two counterbores gives 397 ^ 2 = 399.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
