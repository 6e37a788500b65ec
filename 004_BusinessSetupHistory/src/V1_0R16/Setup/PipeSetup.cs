/*
 * Describes a pipe specimen and decides value equality against another pipe. Its radii, length and
 * angular opening must match within 1e-14, and its scan orientation must match exactly. Material
 * and Weld go through static object.Equals, so two nulls match. Counterbores must match item by
 * item in the same order.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        public WeldSetup Weld;
        public MaterialSetup Material = new MaterialSetup();
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public bool Equals(PipeSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Static object.Equals returns true for two nulls and false for one null; otherwise it
            // defers to the material's own Equals.
            return Equals(Material, other.Material)
                && Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14)
                && Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14)
                && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                && Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14)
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
            // Equal pipes share scan orientation and counterbore count, so they hash alike. For
            // example, an orientation hashing to 1 with 2 counterbores gives 397 ^ 2 = 399.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
