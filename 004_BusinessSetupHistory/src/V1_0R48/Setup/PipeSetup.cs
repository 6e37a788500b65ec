/*
 * Describes a pipe by material, inner and outer radius, length, angular opening, scan orientation,
 * weld and counterbores, and compares pipes by value. The numbers use a 1e-14 approximate
 * comparison, the material and weld defer to their own Equals, and the counterbores must match
 * pairwise in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        #region Constructors and Destructor

        /// <summary>
        /// Material and Counterbores start non-null. Weld starts null, which the object.Equals call
        /// in Equals accepts.
        /// </summary>
        public PipeSetup()
        {
            Material = new MaterialSetup();
            Counterbores = new List<CounterboreSetup>();
        }

        #endregion

        #region Members

        public MaterialSetup Material;
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores;
        #endregion

        #region Public methods

        public bool Equals(PipeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
            {
                return true;
            }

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

        /// <summary>
        /// Uses only the scan orientation and the counterbore count, both of which Equals fixes
        /// exactly, so equal pipes hash equal. unchecked lets the multiplication wrap.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }

        #endregion
    }
}
