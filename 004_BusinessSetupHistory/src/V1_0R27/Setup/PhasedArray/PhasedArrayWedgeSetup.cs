/*
 * Describes a phased array wedge: three identity strings, six geometry and velocity values and an
 * offset. Equality checks the strings and the offset through static object.Equals, which counts
 * two nulls as equal, and the six doubles within a 1e-14 tolerance, stopping at the first
 * mismatch.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R27.Setup.Enums;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
{
    //---------------------------------------------------------------------------------------
    // PhasedArrayWedgeSetup
    /// <summary>
    /// Description of the wedge setup for a phased array probe.
    /// </summary>
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        [Description("Model of the wedge used with the transducer.")]
        public string Model;

        [Description("Serie of the wedge used with the transducer.")]
        public string Serie;

        [Description("Serial number of the wedge used with the transducer.")]
        public string SerialNumber;

        /// <summary>
        /// Angle is stored as given; nothing in this class derives it from Height and Width.
        /// </summary>
        [Description("Angle of the wedge computed at vertex using the height and width.")]
        public double Angle;

        [Description("Height of the wedge.")]
        public double Height;

        [Description("Length of the wedge along the sound propagation direction.")]
        public double Length;

        [Description("Width of the wedge in case there is several reflection in the wedge.")]
        public double Width;

        [Description("Distance between the top of the wedge and the transducer element.")]
        public double PocketDepth;

        [Description("Velocity of the wedge.")]
        public double Velocity;

        /// <summary>
        /// Offset has no initializer and may be null. When both sides are non-null, the comparison
        /// runs through PhasedArrayWedgeOffsetSetup.Equals(object), which uses the comparison's
        /// default tolerance rather than 1e-14.
        /// </summary>
        [Description("Offset of the wedge.")]
        public PhasedArrayWedgeOffsetSetup Offset;

        //-----------------------------------------------------------------------------------
        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Model and Serie go through static object.Equals, so either may be null on either
            // side without throwing.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                   && Equals(Offset, other.Offset);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            // The as cast turns null or another type into null, which the typed Equals rejects.
            return Equals(obj as PhasedArrayWedgeSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            // The hash is the identity hash from object, not one built from the compared fields.
            return base.GetHashCode();
        }
    }
}
