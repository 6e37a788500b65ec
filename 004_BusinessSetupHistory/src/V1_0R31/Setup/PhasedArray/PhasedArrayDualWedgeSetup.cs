/*
 * Describes a dual wedge: model, series and serial strings, a damping flag, three angles, outer
 * dimensions, transducer separation, configuration type, velocity and an optional offset. Equals
 * compares all of them. The strings and the nested offset go through the static object.Equals, and
 * the doubles through Comparison.AreApproximatelyEqual with a 1e-14 tolerance argument.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

/// <summary>
/// Phasers 3rd V1_0R31 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    /// <summary>
    /// class for defining the phased array dual wedge setup
    /// </summary>
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        public string Model;
        
        public string Serie;
        
        public string SerialNumber;
       
        public bool Damping = false;

        public double Angle = 0;

        public double RoofAngle = 0;

        public double SquintAngle = 0;

        public double Height = 0;

        public double Length = 0;

        public double Width = 0;

        public double TransducerSeparation = 0;

        public ProbeConfigurationType ConfigurationType = 0;

        public double Velocity = 0;

        /// <summary>
        /// May stay null. Equals treats two null offsets as equal and a single null as unequal, and
        /// otherwise defers to PhasedArrayWedgeOffsetSetup.Equals.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset = null;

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

            // The static object.Equals returns true for two nulls and false for one. Otherwise it
            // calls the string's own Equals, so strings match by value and case-sensitively. &&
            // stops at the first field that differs.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   (Damping == other.Damping) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 0.00000000000001) &&
                   Equals(ConfigurationType, other.ConfigurationType) &&
                   Equals(Offset, other.Offset);
        }

        /// <summary>
        /// Null and other types fail the as cast and give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var objectToCompare = obj as PhasedArrayDualWedgeSetup;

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
