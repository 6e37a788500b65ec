using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Pipe test piece with its material, weld and counterbores.
    /// </summary>
    public class PipeSetup : IEquatable<PipeSetup>
    {
        /// <summary>
        /// Material properties
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        /// <summary>
        /// Inner radius
        /// </summary>
        public double InnerRadius;
        /// <summary>
        /// Outer radius
        /// </summary>
        public double OuterRadius;
        /// <summary>
        /// Length
        /// </summary>
        public double Length;
        /// <summary>
        /// Angular opening in degree
        /// </summary>
        public double AngularOpening;
        /// <summary>
        /// Orientation of the inspection
        /// </summary>
        public ScanOrientation ScanOrientation;

        // Weld Zone and Counterbore

        /// <summary>
        /// Weld properties
        /// </summary>
        public WeldSetup Weld;
        /// <summary>
        /// Describes the counterbore, if taking into account its presence.
        /// </summary>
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

            // The two-argument Equals is the static object.Equals. Two null Welds count as equal,
            // and a null on one side only does not. Counterbores compare in stored order, so a
            // reordered list counts as a change.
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
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
