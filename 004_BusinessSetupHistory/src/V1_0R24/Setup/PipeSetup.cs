/*
 * Describes a pipe specimen by material, radii, length, angular opening, scan orientation,
 * optional weld and counterbores. Doubles match within 1e-14, nested setups match through their
 * own Equals, and counterbores are compared in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup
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
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals treats two null references as equal and one null as unequal
            // before calling the nested Equals, so a pipe without a weld only matches another pipe
            // without one.
            return Equals(Material, other.Material)
                   && InnerRadius.AreApproximatelyEqual(other.InnerRadius, 0.00000000000001)
                   && OuterRadius.AreApproximatelyEqual(other.OuterRadius, 0.00000000000001)
                   && Length.AreApproximatelyEqual(other.Length, 0.00000000000001)
                   && AngularOpening.AreApproximatelyEqual(other.AngularOpening, 0.00000000000001)
                   && ScanOrientation == other.ScanOrientation
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Hashes only parts that Equals checks exactly, the scan orientation and the
            // counterbore count; orientation value 1 with two counterbores gives 397 ^ 2 = 399.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
