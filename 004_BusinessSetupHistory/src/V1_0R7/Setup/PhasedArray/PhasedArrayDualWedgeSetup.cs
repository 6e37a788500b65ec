namespace BusinessSetupHistory.V1_0R7.Setup.PhasedArray
{
    using System;

    using BaseUtil.Net.Math;

    /// <summary>
    /// Class describing a phased array dual wedge setup
    /// </summary>
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        /// <summary>
        /// Wedge model
        /// </summary>
        public string Model;

        /// <summary>
        /// Wedge serie
        /// </summary>
        public string Serie;

        /// <summary>
        /// Serial number
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// Indicates wether ou not the wedge has damping
        /// </summary>
        public bool Damping;

        /// <summary>
        /// Angle setup
        /// </summary>
        public double Angle;

        /// <summary>
        /// Roof angle setup
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// Squint angle
        /// </summary>
        public double SquintAngle;

        /// <summary>
        /// Height setup
        /// </summary>
        public double Height;

        /// <summary>
        /// Length setup
        /// </summary>
        public double Length;

        /// <summary>
        /// Width setup
        /// </summary>
        public double Width;

        /// <summary>
        /// Transducer separation setup
        /// </summary>
        public double TransducerSeparation;

        /// <summary>
        /// Velocity setup
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Offset setup
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The three strings go through the static object.Equals. It dispatches to string's
            // ordinal, case-sensitive comparison and treats two nulls as equal. Damping must match
            // exactly, and all eight measurements only need to lie within 1e-14. Offset uses its
            // own Equals, with null matching only null.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Damping == other.Damping &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                   Equals(Offset, other.Offset);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object obj)
        {
            var otherDualWedge = obj as PhasedArrayDualWedgeSetup;
            // The cast yields null for other types, and the typed overload is reached only for a
            // real instance.
            return otherDualWedge != null && Equals(otherDualWedge);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
