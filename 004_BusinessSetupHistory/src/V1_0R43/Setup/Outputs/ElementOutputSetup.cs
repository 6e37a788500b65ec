/*
 * Holds one element's delay, index and on-off state, with value equality.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.Outputs
{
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

            // Delay compares with tolerance 1e-14, while Index and State must match exactly.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
                   && Index == other.Index
                   && State == other.State;
        }

        public override bool Equals(object other)
        {
            // A null or another type becomes null via as and gives false.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
