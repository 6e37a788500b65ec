using System;
using BusinessSetupHistory.V1_0R21.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
{
    /// <summary>
    /// Element layout along one transducer axis. A transducer holds one of these for its primary
    /// axis and one for its secondary axis.
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        // indicates if elements should be interlaced on the given axes of transducer
        public PhasedArrayAxisLayoutType Type;

        // gets or sets the length of the transducer casing (mm).
        public double CasingLength;

        // gets or sets the size of the gap of the transducer (mm).
        public double ElementGap;

        // gets or sets the length of the transducer's element (mm)
        public double ElementLength;

        // gets or sets the number of elements for the transducer.
        public int ElementQuantity;

        // gets or sets the distance of the transducer's reference point (mm).
        // Note: it's defined from edge of transducer, on the corresponding axis plane, for
        // primary axis this is the front of the map, while for the secondary axis it's wedge
        // origin
        public double ReferencePoint;

        #region IEquatable<PhasedArrayAxisLayoutSetup> implementation
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null) 
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Lengths and the reference point use the tight 1e-14 tolerance. Type and
            // ElementQuantity must match exactly.
            return Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                   && ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object obj)
        {
            // The as cast returns null for other types and for null. The result is then false
            // without calling the typed Equals.
            var otherAsPhasedArrayAxisLayoutSetup = obj as PhasedArrayAxisLayoutSetup;
            return otherAsPhasedArrayAxisLayoutSetup != null && this.Equals(otherAsPhasedArrayAxisLayoutSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
