/*
 * Holds a wedge's identity strings, angles, dimensions, wave type, velocity and offset as public
 * fields. Equality compares them field by field, so a field-for-field copy matches the original.
 * ConventionalProbeSetup reaches this through object.Equals on its Wedge field.
 */
using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.Conventional
{
    /// <summary>
    /// Conventional wedge description. Equality covers the names, geometry, wave type, velocity and
    /// offset.
    /// </summary>
    public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
    {
        /// <summary>
        /// ModelName and Serie are compared with case-sensitive ordinal string equality, so "ABC"
        /// and "abc" differ.
        /// </summary>
        public string ModelName;
        public string Serie;        
        public string SerialNumber;
        public double Angle;
        public double Delay;

        public double Length;
        public double Width; //Actually, Height if parallel to surface
        public double Height; //Actually, Width if Perpendicular to surface

        /// <summary>
        /// WaveType is an enum and is compared exactly, without tolerance.
        /// </summary>
        public WaveType WaveType;
        public double Velocity;
        /// <summary>
        /// Offset carries its own three-axis equality, which runs last in the chain below.
        /// </summary>
        public ConventionalWedgeOffsetSetup Offset;
        public double WedgeAngle;
        public double Inset; // At exit of element

        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }
			
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ModelName, Serie and Offset use instance Equals, so they must be non-null on this
            // side; SerialNumber may be null. Every double must match within 1e-14.
            return 
                ModelName.Equals(other.ModelName) && 
                Serie.Equals(other.Serie) && 
                Equals(SerialNumber, other.SerialNumber) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle, 1e-14) && 
                Comparison.AreApproximatelyEqual(Inset, other.Inset, 1e-14) &&
                WaveType == other.WaveType &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            // "as" yields null for an argument of another type, so such an argument gives false.
            ConventionalWedgeSetup otherSetup = other as ConventionalWedgeSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
