/*
 * Describes a single wedge: model, series and serial strings, angle, outer dimensions, pocket
 * depth, velocity and an optional offset. Equals compares the strings and the offset through the
 * static object.Equals, so two nulls match and one null does not. The six doubles go through
 * Comparison.AreApproximatelyEqual with a 1e-14 tolerance argument.
 */
using System;
using BaseUtil.Net.Math;

/// <summary>
/// Phasers 3rd V1_0R31 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    /// <summary>
    /// class for defining the phased array wedge setup
    /// </summary>
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        public string Model;
        
        public string Serie;
        
        public string SerialNumber;
       
        public double Angle = 0;

        public double Height = 0;

        public double Length = 0;

        public double Width = 0;

        public double PocketDepth = 0;

        public double Velocity = 0;

        /// <summary>
        /// Null by default. When both sides set an offset, the comparison defers to
        /// PhasedArrayWedgeOffsetSetup.Equals and its own tolerance.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset = null;

        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // && stops at the first mismatch; strings compare by value and case-sensitively.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 0.00000000000001) &&
                   Equals(Offset, other.Offset);
        }

        /// <summary>
        /// Null and other types fail the as cast and return false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var objectToCompare = obj as PhasedArrayWedgeSetup;

            if (objectToCompare != null)
            {
                return Equals(objectToCompare);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
