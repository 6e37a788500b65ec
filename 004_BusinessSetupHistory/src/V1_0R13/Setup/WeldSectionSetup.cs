/*
 * Holds the height of one weld section. Two sections are equal when their heights match through
 * Comparison.AreApproximatelyEqual at 1e-14. The object overload forwards to that check and
 * returns false for null or any other type.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    [Serializable]
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
