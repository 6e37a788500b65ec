/*
 * Describes a conventional wedge by its identity strings, angles, delay, dimensions, inset, wave
 * type, velocity and a nested offset. Its value equality uses tolerance for every double and
 * passes the offset to ConventionalWedgeOffsetSetup.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Conventional
{
    public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
    {
        #region Methods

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

            // ModelName, Serie and Offset are compared through instance Equals calls, so they must
            // be non-null on this object; a null on the other side simply gives false.
            // SerialNumber goes through the static object.Equals and may be null on either side.
            return ModelName.Equals(other.ModelName) && Serie.Equals(other.Serie) && Equals(SerialNumber, other.SerialNumber)
                && Comparison.AreApproximatelyEqual(Angle, other.Angle) && Comparison.AreApproximatelyEqual(Delay, other.Delay)
                && Comparison.AreApproximatelyEqual(Length, other.Length) && Comparison.AreApproximatelyEqual(Width, other.Width)
                && Comparison.AreApproximatelyEqual(Height, other.Height) && Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle)
                && Comparison.AreApproximatelyEqual(Inset, other.Inset) && WaveType == other.WaveType
                && Comparison.AreApproximatelyEqual(Velocity, other.Velocity) && Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            // Returns false for null or any argument that is not a ConventionalWedgeSetup before
            // the typed comparison runs.
            return other is ConventionalWedgeSetup && this.Equals(other as ConventionalWedgeSetup);;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Angle;
        public double Delay;
        public double Length;
        public double Width;
        public double Height;
        public WaveType WaveType;
        public double Velocity;
        public ConventionalWedgeOffsetSetup Offset;
        public double WedgeAngle;
        public double Inset;
    #endregion
    }
}
