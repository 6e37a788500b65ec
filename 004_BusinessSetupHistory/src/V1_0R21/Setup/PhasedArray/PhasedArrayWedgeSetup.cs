using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
{
    /// <summary>
    /// Single wedge description: identity strings, geometry, dowel pin pocket depth, velocity and
    /// offset.
    /// </summary>
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        // gets or sets the model of the wedge.
        public string Model;

        // gets or sets the serie of the wedge.
        public string Serie;

        // gets or sets the serial number of the wedge.
        public string SerialNumber;

        // gets or sets the angle of the wedge in °.
        public double Angle;

        // gets or sets the height of the wedge in ㎜.
        public double Height;

        // gets or sets the length of the wedge in ㎜.
        public double Length;

        // gets or sets the width of the wedge in ㎜.
        public double Width;

        // gets or sets the depth of the dowel pin in ㎜.
        public double PocketDepth;

        // gets or sets the velocity of the wedge in m.s-1.
        public double Velocity;

        // gets or sets the offset associated with the wedge
        public PhasedArrayWedgeOffsetSetup Offset;

        #region IEquatable<PhasedArrayWedgeSetup> implementation
        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null) 
                return false;

            if (ReferenceEquals(this, other)) 
                return true;

            // Strings go through static Equals, so nulls are handled. Doubles use the tight 1e-14
            // tolerance. Offset falls back to its own default tolerance, and two null offsets are
            // equal.
            return  
                    Equals(Model, other.Model) &&
                    Equals(Serie, other.Serie) &&
                    Equals(SerialNumber, other.SerialNumber) &&
                    Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                    Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                    Equals(Offset, other.Offset);
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object obj)
        {
            // The as cast turns null and other types into a false result.
            var otherAsPhasedArrayWedgeSetup = obj as PhasedArrayWedgeSetup;
            return otherAsPhasedArrayWedgeSetup != null && this.Equals(otherAsPhasedArrayWedgeSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
