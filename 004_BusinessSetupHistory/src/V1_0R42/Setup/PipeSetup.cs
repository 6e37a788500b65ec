/*
 * Describes a pipe specimen by material, inner and outer radius, length, angular opening, scan
 * orientation, weld and counterbores. Geometry is compared within 1e-14, and nested parts are
 * compared through their own Equals. Counterbores are compared in stored order, unlike the sorted
 * lists in the encoding and mechanical setups. GetHashCode mixes only the orientation and the
 * counterbore count, which pipes that compare equal always share.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-13.
    /// Note: HOTPASS/FILL sizing is not compared because it becomes automatically available for CIVA ES calculations.
    /// Ex.: Net software version makes modifications to V1R42 specimen setup if applicable (for example BEAMBENDER case).
    /// </summary>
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
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // The static object.Equals treats two null Material or Weld references as equal and
            // one null as unequal. Otherwise it calls the nested type's Equals.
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
            // A null argument, or one that is not a PipeSetup, becomes null under the as cast and
            // compares unequal.
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // A null Counterbores list contributes 0 instead of throwing, and the orientation term
            // is scaled by 397 before the XOR.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
