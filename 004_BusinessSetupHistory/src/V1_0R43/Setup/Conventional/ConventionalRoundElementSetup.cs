/*
 * Round conventional element described by its diameter, compared with BaseUtil's approximate
 * equality rather than exact double equality.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup.Conventional
{
    public class ConventionalRoundElementSetup : System.IEquatable<ConventionalRoundElementSetup>
    {
        public double Diameter;

        public bool Equals(ConventionalRoundElementSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            return Diameter.AreApproximatelyEqual(other.Diameter);
        }

        public override bool Equals(object other)
        {
            // The as cast gives null for other types, so this returns false without calling the
            // typed overload; derived types are still accepted.
            var el = other as ConventionalRoundElementSetup;
            return el != null && Equals(el);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
