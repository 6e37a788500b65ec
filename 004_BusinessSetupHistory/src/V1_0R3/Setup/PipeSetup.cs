/*
 * Describes a pipe specimen by material, radii, length, angular opening, scan orientation,
 * optional weld and counterbores, and compares pipes field by field. Dimensions match within
 * BusinessSetup.DoublePrecision. The weld is compared through its own Equals, with null matching
 * only null, and counterbores are compared in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup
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
        /// <summary>
        /// Order matters in equality, so the same counterbores listed in another order make two
        /// pipes unequal.
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <summary>
        ///     Override Equals method.
        /// </summary>
        /// <param name="other"> PipeSetup reference. </param>
        public bool Equals(PipeSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Equals(Material, other.Material) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, BusinessSetup.DoublePrecision) &&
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
            // The hash mixes only the orientation and the counterbore count, and equal pipes
            // always share both. For example, equal pipes with two counterbores hash alike
            // whatever their radii.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
