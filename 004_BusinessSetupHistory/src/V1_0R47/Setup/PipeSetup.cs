/*
 * Describes a pipe: its material, radii, length, angular opening, scan orientation, optional weld
 * and counterbores, compared by value. Equals delegates to MaterialSetup, to the weld's Equals and
 * to CounterboreSetup for the nested parts. GetHashCode draws only on values that must match
 * exactly for Equals to hold.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Class that contains a pipe setup
    /// </summary>
    public class PipeSetup : System.IEquatable<PipeSetup>
    {
        /// <summary>
        /// <para></para>
        /// Pipe material setup <para></para>
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        
        public double InnerRadius;
        
        public double OuterRadius;
        
        public double Length;
        
        public double AngularOpening;
        
        public ScanOrientation ScanOrientation;
        
        /// <summary>
        /// May be null; Equals treats two null welds as equal.
        /// </summary>
        public WeldSetup Weld;
        
        /// <summary>
        /// <para></para>
        /// Up to 8 Counterbores (Merged B-Scan) <para></para>
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <summary>
        /// Doubles are matched within 1e-14.
        /// </summary>
        public bool Equals(PipeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Material and Weld use the static object.Equals, so nulls are handled; counterbores
            // must match in count and in order.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 0.00000000000001) &&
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
            // Example: a ScanOrientation that hashes to 1, with 3 counterbores, gives 1*397 XOR 3
            // = 398; unchecked lets larger products wrap.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
