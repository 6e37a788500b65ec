/*
 * Holds the spacing between adjacent scans and its tolerance, and compares two such setups field
 * by field, with both doubles matched approximately rather than exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    public class ScanDeckSetup : IEquatable<ScanDeckSetup>
    {
        /// <summary>
        /// Distance between two adjacent scans
        /// </summary>
        public double IndexStep;

        /// <summary>
        /// Tolerance in acceptable distance between 2 consecutive scans
        /// </summary>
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

            // Each check returns false at the first mismatch and uses the overload without a
            // tolerance argument, unlike the explicit 1e-14 passed by several other setups here.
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
            return this.Equals(obj as ScanDeckSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps setups that Equals finds approximately equal in one bucket,
            // since their doubles may differ slightly.
            return 0;
        }
    }
}
