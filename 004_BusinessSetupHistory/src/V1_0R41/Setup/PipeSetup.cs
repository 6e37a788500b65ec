/*
 * Describes a pipe specimen: its material, radii, length, angular opening, scan orientation, weld
 * and counterbores. The material, weld and each counterbore are matched through their own Equals,
 * and the dimensions are matched approximately.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        /// <summary>
        /// May be null. Static object.Equals treats two null welds as equal and a null weld as
        /// unequal to a set one.
        /// </summary>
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

            return Equals(Material, other.Material) &&
                   InnerRadius.AreApproximatelyEqual(other.InnerRadius) &&
                   OuterRadius.AreApproximatelyEqual(other.OuterRadius) &&
                   Length.AreApproximatelyEqual(other.Length) &&
                   AngularOpening.AreApproximatelyEqual(other.AngularOpening) &&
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
            // Only the scan orientation and counterbore count are hashed, because both are
            // compared exactly.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
