/*
 * Holds a rectangle's Length and Width, and treats two instances as equal when both values match
 * within AreApproximatelyEqual's tolerance. The object overload routes through the typed one.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : System.IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;
        public double Width;

        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other == null) { return false; }
            // No == operator is defined here, so this compares references, and the same instance
            // returns true without the field checks.
            if (this == other) { return true; }

            // Length and width are compared with tolerance. A null or different type passed as
            // object returns false.
            return Length.AreApproximatelyEqual(other.Length) &&
                Width.AreApproximatelyEqual(other.Width);
        }

        public override bool Equals(object other)
        {
            var el = other as ConventionalRectangularElementSetup;
            return el != null && Equals(el);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
