/*
 * Describes a pipe specimen by its material, counterbores, radii, length, angular opening, scan
 * orientation and optional weld. Equality runs through each part's own Equals, and the hash uses
 * only the counterbore count and scan orientation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        /// <summary>
        /// Material starts as a new instance but Weld starts null. The static Equals treats two
        /// nulls as equal and one null as unequal.
        /// </summary>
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals forwards non-null values to the overridden Equals(object),
            // which reaches MaterialSetup.Equals and WeldSetup.Equals.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14) &&
                   Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14) &&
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
            // The count and the enum are both compared exactly through Equals, so equal pipes get
            // equal hashes.
            unchecked { return ((Counterbores == null ? 0 : Counterbores.Count) * 397) ^ ScanOrientation.GetHashCode(); }
        }
    }
}
