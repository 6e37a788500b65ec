/*
 * Stores the scan deck's index step and step window and compares both approximately.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    using BaseUtil.Net.Math;

    /// <summary>
    /// DataType that represent the setup of the Scan Deck.
    /// </summary>
    public class ScanDeckSetup : IEquatable<ScanDeckSetup>
    {
        public double IndexStep;
        public double StepWindow;

        public bool Equals(ScanDeckSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // Uses the two-argument overload, so this check applies the default tolerance of
            // Comparison.AreApproximatelyEqual rather than an explicit 1e-14.
            if (!Comparison.AreApproximatelyEqual(IndexStep, other.IndexStep))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(StepWindow, other.StepWindow))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ScanDeckSetup);
        }

        public override int GetHashCode()
        {
            // Constant hash, so the approximately equal instances always share a hash code.
            return 0;
        }
    }
}
