/*
 * Holds a conventional wedge's offset as three doubles and compares them approximately. Each field
 * carries a Description attribute giving its axis and an example value, and the axis meaning
 * depends on the coordinate system named there. Typed Equals compares all three within 1e-14
 * through Comparison.AreApproximatelyEqual, and the && chain stops at the first axis that differs.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup.Conventional
{
    //---------------------------------------------------------------------------------------
    // ConventionalWedgeOffsetSetup
    /// <summary>
    /// Description of a conventional wedge offset.
    /// </summary>
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        [Description("Offset in the primary axis.\nHorizontal in Delft system, vertical in UF4i and ROCTIM system\nEx: 8.00")]
        public double Primary;

        [Description("Offset in the secondary axis.\nVertical in Delft system, horizontal in UF4i and ROCTIM system\nEx: 0.00")]
        public double Secondary;

        [Description("Rotation around the header label.\nRotation in the horizontal plane for Delft system, in the vertical plane for UF4i system\nEx: 0.00")]
        public double Tertiary;

        //-----------------------------------------------------------------------------------
        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Comparison.AreApproximatelyEqual(Primary,other.Primary, 1e-14)
                   && Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14)
                   && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            // An as cast lets a derived instance compare on these three fields, while a
            // non-matching type becomes null and the typed Equals returns false.
            return Equals(other as ConventionalWedgeOffsetSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
