using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    /// <summary>
    /// Pipe specimen geometry with its material, an optional weld and its counterbores.
    /// </summary>
    public class PipeSetup : IEquatable<PipeSetup>
    {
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

            // Static Equals treats two null Material or Weld values as equal and one null as
            // unequal. Counterbores are compared in list order, so the same counterbores listed
            // differently do not match.
            return Equals(Material, other.Material) && InnerRadius.AreApproximatelyEqual(other.InnerRadius, BusinessSetup.DoublePrecision) && OuterRadius.AreApproximatelyEqual(other.OuterRadius, BusinessSetup.DoublePrecision) && Length.AreApproximatelyEqual(other.Length, BusinessSetup.DoublePrecision) && AngularOpening.AreApproximatelyEqual(other.AngularOpening, BusinessSetup.DoublePrecision) && ScanOrientation == other.ScanOrientation && Equals(Weld, other.Weld) && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            // Non-PipeSetup arguments compare unequal.
            return this.Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }

        /// <summary>
        /// Gets the material setup
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Gets the inner radius
        /// </summary>
        public double InnerRadius;

        /// <summary>
        /// Gets the outer radius
        /// </summary>
        public double OuterRadius;

        /// <summary>
        /// Gets the length
        /// </summary>
        public double Length;

        /// <summary>
        /// Gets the angular opening
        /// </summary>
        public double AngularOpening;

        /// <summary>
        /// Gets the scan orientation
        /// </summary>
        public Enums.ScanOrientation ScanOrientation;

        /// <summary>
        /// Gets the weld setup
        /// </summary>
        public WeldSetup Weld;

        /// <summary>
        /// Gets the counterbore setups
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
    }
}
