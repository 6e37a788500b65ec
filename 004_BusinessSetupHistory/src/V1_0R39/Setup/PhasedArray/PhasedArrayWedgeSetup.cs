/*
 * Describes a single wedge: model, series and serial number, angle, height, length, width, pocket
 * depth, velocity and an offset. Equals requires the three strings to match by content, with null
 * equal only to null, the six doubles to agree within 1e-14, and the offsets either to match
 * through PhasedArrayWedgeOffsetSetup's equality or both be null. The object overload rejects null
 * and other types with an as-cast before comparing.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        #region Public Methods
        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The parentheses around the first two clauses do not change the result, since && is
            // associative.
            return (Equals(Model, other.Model)
                   && Equals(Serie, other.Serie))
                   && Equals(SerialNumber, other.SerialNumber)
                   && (Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14))
                   && (Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14))
                   && (Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14))
                   && (Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14))
                   && (Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14))
                   && (Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14))
                   && (Equals(Offset, other.Offset));
        }

        public override bool Equals(Object obj)
        {
            PhasedArrayWedgeSetup toCompare = obj as PhasedArrayWedgeSetup;
            return toCompare != null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Public Fields
        public string Model;
        public string Serie;
        public string SerialNumber;

        /// <summary>
        /// in degree.
        /// </summary>
        public double Angle;

        /// <summary>
        /// in millimeter.
        /// </summary>
        public double Height;

        /// <summary>
        /// in millimeter.
        /// </summary>
        public double Length;

        /// <summary>
        /// in millimeter.
        /// </summary>
        public double Width;

        /// <summary>
        /// in millimeter.
        /// </summary>
        public double PocketDepth;

        /// <summary>
        /// in meter per second.
        /// </summary>
        public double Velocity;

        /// <summary>
        /// May be null on either side; object.Equals in the comparison handles that.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;
        #endregion
    }
}
