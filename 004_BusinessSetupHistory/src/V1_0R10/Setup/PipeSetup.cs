/*
 * Describes a pipe specimen: its material, counterbores, inner and outer radius, length, angular
 * opening, scan orientation and optional weld. Equals compares the doubles within
 * BusinessSetup.DoublePrecision, passes material and weld to their own Equals, and compares
 * counterbores in list order. GetHashCode uses only the counterbore count and orientation, which
 * equal pipes share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        public WeldSetup Weld;

        public bool Equals(PipeSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Material and Weld go through static object.Equals, so two nulls match. Counterbores
            // are compared in order, so reordering the same counterbores makes the pipes unequal.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, BusinessSetup.DoublePrecision)
                   && Equals(ScanOrientation, other.ScanOrientation)
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Example: two counterbores give 2 * 397 = 794, which is then XORed with the
            // orientation hash. A null list counts as 0.
            unchecked { return ((Counterbores == null ? 0 : Counterbores.Count) * 397) ^ ScanOrientation.GetHashCode(); }
        }
    }
}
