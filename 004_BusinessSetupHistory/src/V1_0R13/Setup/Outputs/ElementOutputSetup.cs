using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.Outputs
{
    /// <summary>
    /// Describes a phased array element.
    /// </summary>
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        /// <summary>
        /// Target delay of the emitted beams obtained during the DacComputation.
        /// </summary>
        public double Delay;

        /// <summary>
        /// Index of the phased array element.
        /// </summary>
        public int Index;

        /// <summary>
        /// State of the phased array element (enabled or disabled).
        /// </summary>
        /// <remarks>Represented as an int (0 or 1) in TomoScan.</remarks>
        public int State;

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

            // Delay uses tolerance 1e-14; Index and State must match exactly.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) &&
            Index == other.Index &&
            State == other.State;
        }

        public override bool Equals(object other)
        {
            // Any object that is not an ElementOutputSetup becomes null here and compares as
            // unequal.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
