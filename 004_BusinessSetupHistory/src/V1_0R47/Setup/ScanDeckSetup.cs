/*
 * Carries the index step and the step window. Two instances are equal when both values match
 * within the library's default tolerance.
 */
using System;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    using BaseUtil.Net.Math;

    public class ScanDeckSetup : IEquatable<ScanDeckSetup>
    {
        #region Properties

        public double IndexStep;
        public double StepWindow;

        #endregion

        #region IEquatable

        public bool Equals(ScanDeckSetup other)
        {
            if (other == null) { return false; }
            // No == operator is declared in this class, so this is a reference check.
            if (other == this) { return true; }

            if (Comparison.AreApproximatelyEqual(IndexStep, other.IndexStep) == false) { return false; }
            if (Comparison.AreApproximatelyEqual(StepWindow, other.StepWindow) == false) { return false; }

            return true;
        }
        public override bool Equals(object obj) { return Equals(obj as ScanDeckSetup); }
        /// <summary>
        /// The hash is constant because both fields are compared approximately.
        /// </summary>
        public override int GetHashCode() { return 0; }

        #endregion
    }
}
