using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using System;

namespace Minoza.BusinessCore.Setup.TotalFocusingMethod
{
    /// <summary>
    /// The setup for a box gate.
    /// </summary>
    public class BoxGateSetup : IEquatable<BoxGateSetup>
    {
        /// <summary>
        /// Entity id.
        /// </summary>
        public int Id;

        /// <summary>
        /// Tells if the box gate needs to be evaluated.
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Amplitude threshold.
        /// </summary>
        public double Threshold;

        /// <summary>
        /// Minimal depth of the aera of interest.
        /// </summary>
        public double DepthStart;

        /// <summary>
        /// Maximal depth of the aera of interest.
        /// </summary>
        public double DepthEnd;

        /// <summary>
        /// Minimal index offset of the aera of interest.
        /// </summary>
        public double IndexStart;

        /// <summary>
        /// Maximal index offset of the aera of interest.
        /// </summary>
        public double IndexEnd;

        #region Implement IEquatable
        /// <summary>
        /// Check if other BoxGateSettings are equals to this.
        /// </summary>
        /// <param name="other"> Others box gates settings.</param>
        /// <returns>TRUE if the settings are the same.</returns>
        public bool Equals(BoxGateSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Id and Enabled must match exactly, so two gates with identical bounds but different
            // Ids differ. Threshold and bounds match within 1e-14, and no start-before-end order
            // is checked.
            return Id == other.Id
                   && Enabled == other.Enabled
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
                   && Comparison.AreApproximatelyEqual(DepthStart, other.DepthStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(DepthEnd, other.DepthEnd, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14);
        }
        #endregion

        #region Override of Object
        /// <summary>
        /// Check if two setup are equal.
        /// </summary>
        /// <param name="obj">An object to compare.</param>
        /// <returns>Are the objects equal.</returns>
        public override bool Equals(object obj) => Equals(obj as BoxGateSetup);

        /// <summary>
        /// Basic implemenation of the hashcode.
        /// </summary>
        /// <returns>A hashcode.</returns>
        public override int GetHashCode() => base.GetHashCode();
        #endregion
    }
}
