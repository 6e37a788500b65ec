using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using System;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Represents the scan deck step setup.
    /// </summary>
    public class ScanDeckSetup : IEquatable<ScanDeckSetup>
    {
        #region Fields
        public double IndexStep;
        public double StepWindow;
        #endregion


        #region IEquatable members

        /// <summary>
        /// Tests if 2 ScanDeckSetup are identicals.
        /// </summary>
        /// <param name="other"> ScanDeckSetup object that has to be compared to.</param>
        /// <returns> Return if 2 ScanDeckSetup objects are identicals.</returns>
        public bool Equals(ScanDeckSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(other, this)) { return true; }
            // These calls use the library's default tolerance rather than the explicit 1e-14
            // passed in most sibling setups. Changing one does not change the other.
            if (!Comparison.AreApproximatelyEqual(IndexStep, other.IndexStep)) { return false; }
            if (!Comparison.AreApproximatelyEqual(StepWindow, other.StepWindow)) { return false; }
            return true;
        }
        /// <summary>
        /// Override of the virtual method Equals(Object).
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ScanDeckSetup);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Override of the method GetHasCode
        /// </summary>
        /// <returns> Return the has code.</returns>
        public override int GetHashCode()
        {
            // A constant hash stays consistent with the approximate Equals.
            return 0;
        }

        #endregion
    }
}
