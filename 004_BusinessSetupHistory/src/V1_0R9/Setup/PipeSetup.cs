/*
 * Describes a pipe specimen and compares two pipes by value. A pipe has a material, inner and
 * outer radius, length, angular opening, counterbores, scan orientation and an optional weld.
 * Doubles are compared within BusinessSetup.DoublePrecision; nested setups use their own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public double InnerRadius;

        public double OuterRadius;

        public double Length;

        public double AngularOpening;

        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public ScanOrientation ScanOrientation;

        /// <summary>
        /// May be null; object.Equals in Equals treats two null welds as equal.
        /// </summary>
        public WeldSetup Weld;

        public bool Equals(PipeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Counterbores are compared in order, so the same counterbores listed differently make
            // two pipes unequal.
            return object.Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, BusinessSetup.DoublePrecision) &&
                   ScanOrientation == other.ScanOrientation &&
                   object.Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Uses only the counterbore count and the scan orientation, both of which Equals
            // requires to match exactly. Example: two counterbores give 794 XOR the orientation's
            // hash.
            unchecked { return ((Counterbores == null ? 0 : Counterbores.Count) * 397) ^ ScanOrientation.GetHashCode(); }
        }
    }
}
