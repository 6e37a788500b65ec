/*
 * Describes a pipe specimen: material, inner and outer radius, length, angular opening,
 * counterbores, scan orientation and an optional weld. Equals compares them all, doubles within
 * 1E-14, Material and Weld through static object.Equals so two nulls match, and counterbores in
 * list order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    using System;

    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public ScanOrientation ScanOrientation;
        public WeldSetup Weld;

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
            // Counterbores are compared last and position by position, so reordering them makes
            // two pipes unequal.
            return Equals(Material, other.Material) && InnerRadius.AreApproximatelyEqual(other.InnerRadius, 1E-14) &&
                   OuterRadius.AreApproximatelyEqual(other.OuterRadius, 1E-14) &&
                   Length.AreApproximatelyEqual(other.Length, 1E-14) &&
                   AngularOpening.AreApproximatelyEqual(other.AngularOpening, 1E-14) &&
                   ScanOrientation == other.ScanOrientation && Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Mixes the counterbore count, 0 when the list is null, with the orientation; for
            // example 2 counterbores and an orientation hashing to 1 give 794 ^ 1 = 795.
            unchecked { return ((Counterbores == null ? 0 : Counterbores.Count) * 397) ^ ScanOrientation.GetHashCode(); }
        }
    }
}
