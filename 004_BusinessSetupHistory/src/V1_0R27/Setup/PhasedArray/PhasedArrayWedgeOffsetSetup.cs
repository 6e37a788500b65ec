/*
 * Describes a phased array wedge offset as two axis offsets and a rotation, equal to another when
 * all three values match approximately.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
{
    //---------------------------------------------------------------------------------------
    // PhasedArrayWedgeOffsetSetup
    /// <summary>
    /// Description of the offset setup for a phased array wedge.
    /// </summary>
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        [Description("Offset in the primary axis.\nHorizontal in Delft system, vertical in UF4i and ROCTIM system\nEx: 8.00")]
        public double Primary;

        [Description("Offset in the secondary axis.\nVertical in Delft system, horizontal in UF4i and ROCTIM system\nEx: 0.00")]
        public double Secondary;

        [Description("Rotation around the header label.\nRotation in the horizontal plane for Delft system, in the vertical plane for UF4i system\nEx: 0.00")]
        public double Tertiary;

        //-----------------------------------------------------------------------------------
        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // No tolerance argument is passed, so Comparison.AreApproximatelyEqual applies its own
            // default here, while the conventional offset passes 1e-14 explicitly.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                   && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                   && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            // The as cast lets PhasedArrayWedgeSetup's static object.Equals on Offset reach the
            // typed comparison; null or another type ends as false.
            return Equals(obj as PhasedArrayWedgeOffsetSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            // The hash is the identity hash from object.
            return base.GetHashCode();
        }
    }
}
