/*
 * Describes a pipe specimen: material, inner and outer radius, length, angular opening, scan
 * orientation, weld and counterbores. Equals compares the doubles within
 * BusinessSetup.DoublePrecision and hands off to the child setups.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R14.Setup.Calibration;
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class PipeSetup:System.IEquatable<PipeSetup>        
    {
        #region Fields

        public MaterialSetup Material = new MaterialSetup();

        public double InnerRadius;

        public double OuterRadius;

        public double Length;

        public double AngularOpening;

        public ScanOrientation ScanOrientation;

        public WeldSetup Weld;

        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        #endregion

        #region IEquatable Implement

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

            // Material and Weld go through static object.Equals, so two nulls are equal and a null
            // against an instance is not; Weld starts null. Counterbores must match in list order,
            // unlike the sorted lists in MechanicalSetup.
            return Equals(Material, other.Material) && Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, BusinessSetup.DoublePrecision)
                   && ScanOrientation == other.ScanOrientation && Equals(Weld, other.Weld) && Counterbores.SequenceEqual(other.Counterbores);
        }
        #endregion

        #region Object Overrides

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            // Mixes only values that Equals compares exactly. Example: with a ScanOrientation hash
            // s and 2 counterbores, the result is (s × 397) ^ 2.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }


        #endregion
    }
}
