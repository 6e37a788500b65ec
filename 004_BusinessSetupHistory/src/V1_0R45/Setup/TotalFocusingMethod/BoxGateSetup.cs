using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Information about the box gate.
    /// Let's imagine an axis whose origin is the intersection of the axes of the probe, with:
    ///     - the depth direction for the first axis (the higher the depth, the further away from the probe)
    ///     - the scan direction for the second axis (the higher on the axis, the more to the right on the probe
    /// and the more 'last element side'
    ///     - the index direction for the third axis (the higher on the axis, the more 'first element side')
    /// DepthStart, DepthEnd, IndexStart and IndexEnd are integrations vectors on the defined axes.
    /// </summary>
    public class BoxGateSetup : IEquatable<BoxGateSetup>
    {
        /// <summary> Gate indentifier </summary>
        public int Id;

        /// <summary> Gate enability </summary>
        public bool Enabled;

        /// <summary> Detection threshold </summary>
        public double Threshold;

        /// <summary> Start of gate depth </summary>
        public double DepthStart;

        /// <summary> End of gate depth </summary>
        public double DepthEnd;

        /// <summary> Start of gate index </summary>
        public double IndexStart;

        /// <summary> End of gate index </summary>
        public double IndexEnd;

        /// <summary>
        /// Gates match only when their Id and Enabled flag are identical and the threshold and all
        /// four bounds agree within 1e-14. A disabled gate is still compared on its threshold and
        /// bounds.
        /// </summary>
        public bool Equals(BoxGateSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return this.Id == other.Id
                   && this.Enabled == other.Enabled
                   && Comparison.AreApproximatelyEqual(this.Threshold, other.Threshold, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.DepthStart, other.DepthStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.DepthEnd, other.DepthEnd, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.IndexStart, other.IndexStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.IndexEnd, other.IndexEnd, 1e-14);
        }

        /// <summary>
        /// Any non-BoxGateSetup argument, including null, becomes null through "as" and compares
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as BoxGateSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
