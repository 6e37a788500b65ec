/*
 * Describes a pipe specimen by its material, radii, length, angular opening, scan orientation,
 * counterbores and an optional weld, and compares two pipes field by field. Doubles must agree
 * within 1e-14 and enums exactly, while the material and weld are compared through their own
 * Equals. The hash uses only the scan orientation and the counterbore count, and Equals requires
 * both of these to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    public class PipeSetup: IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;

        public ScanOrientation ScanOrientation;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        /// <summary>
        /// Not initialized, unlike Material, so a null weld equals only another null weld.
        /// </summary>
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

            // The static object.Equals treats two nulls as equal and one null as unequal;
            // otherwise it calls MaterialSetup's Equals override.
            if (!Equals(Material, other.Material))
            {
                return false;
            }
            if (!Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14))
            {
                return false;
            }
            if (!Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14))
            {
                return false;
            }
            if (!Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14))
            {
                return false;
            }
            if (!Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14))
            {
                return false;
            }
  
            if(ScanOrientation != other.ScanOrientation)
            {
                return false;
            }
            if (!Equals(Weld, other.Weld))
            {
                return false;
            }

            // Counterbores are compared in list order, so the same counterbores in a different
            // order make the pipes unequal.
            if (!Counterbores.SequenceEqual(other.Counterbores))
            {
                return false;
            }

            return true;
        }
          
        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // unchecked keeps the multiplication from throwing on overflow if the build runs in a
            // checked context.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
