using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R19.Setup.Enums;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// Part setup for pipe
    /// </summary>
    public class PipeSetup : IEquatable<PipeSetup>
    {
        /// <summary>
        /// Pipe material
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Inner radius of the pipe in mm
        /// </summary>
        public double InnerRadius;

        /// <summary>
        /// Outer radius of the pipe in mm
        /// </summary>
        public double OuterRadius;

        /// <summary>
        /// Length of the pipe in mm
        /// </summary>
        public double Length;

        /// <summary>
        /// Angular opening of the pipe sector in degrees
        /// </summary>
        public double AngularOpening;

        /// <summary>
        /// Scan orientation
        /// </summary>
        public ScanOrientation ScanOrientation;

        /// <summary>
        /// Weld is not created by default and may stay null.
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

            // Material and Weld go through the static object.Equals, so two null welds match and a
            // null against a weld does not. Counterbores are compared in stored order, so
            // reordering them counts as a change. A null Counterbores list throws instead of
            // returning false.
            return Equals(this.Material, other.Material) && Comparison.AreApproximatelyEqual(this.InnerRadius, other.InnerRadius, 1e-14) &&
                Comparison.AreApproximatelyEqual(this.OuterRadius, other.OuterRadius, 1e-14) &&
                Comparison.AreApproximatelyEqual(this.Length, other.Length, 1e-14) && Comparison.AreApproximatelyEqual(this.AngularOpening, other.AngularOpening, 1e-14) && this.ScanOrientation == other.ScanOrientation &&
                Equals(this.Weld, other.Weld) && this.Counterbores.SequenceEqual(other.Counterbores);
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
