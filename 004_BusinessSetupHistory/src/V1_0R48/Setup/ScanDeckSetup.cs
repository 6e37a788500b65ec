/*
 * Holds a scan deck's index step and step window, and compares two decks with the two-argument
 * Comparison.AreApproximatelyEqual, returning false at the first mismatch.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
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

            // Verify indexStep parameter
            if (!Comparison.AreApproximatelyEqual(IndexStep,other.IndexStep))
            {
                return false;
            }

            // Verify stepWindow parameter
            if (!Comparison.AreApproximatelyEqual(StepWindow ,  other.StepWindow))
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ScanDeckSetup);
        }

        /// <summary>
        /// The hash is constant, so instances that compare equal within tolerance still land in the
        /// same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
