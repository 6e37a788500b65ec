/*
 * Holds one element's delay, index and State flag, and compares the delay within 1e-14 and the
 * other two fields exactly.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Outputs
{
    using BaseUtil.Net.Math;
    using System;

    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        public double Delay;
        public uint Index;
        public bool State;

        public bool Equals(ElementOutputSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Delay is the only field given a tolerance.
            const double tolerance = 0.00000000000001;

            return Comparison.AreApproximatelyEqual(this.Delay, other.Delay, tolerance) &&
                   this.Index == other.Index &&
                   this.State == other.State;
        }

        public override bool Equals(object other)
        {
            // as gives null for other types, and the typed Equals returns false for null.
            return this.Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
