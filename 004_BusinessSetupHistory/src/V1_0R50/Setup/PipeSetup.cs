/*
 * Describes a pipe: its material, radii, length, angular opening, scan orientation, optional weld
 * and counterbores. Two pipes are compared by value, nesting into MaterialSetup, WeldSetup and
 * CounterboreSetup equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R50.Setup.Enums;

namespace BusinessSetupHistory.V1_0R50.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {

        #region Internal Variables

        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        public WeldSetup Weld;
        /// <summary>
        /// Compared in order with SequenceEqual, so counterbore order is significant.
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        #endregion

        #region IEquatable<PipeSetup> methods

        public bool Equals(PipeSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Material and Weld use the static object.Equals, so two nulls match before any nested
            // Equals is called.
            return Equals(Material, other.Material) && 
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius) &&
                   Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length) &&
                   Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening) &&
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
            // ScanOrientation is compared exactly in Equals, so equal pipes share this hash.
            return ScanOrientation.GetHashCode();
        }
        #endregion
    }
}
