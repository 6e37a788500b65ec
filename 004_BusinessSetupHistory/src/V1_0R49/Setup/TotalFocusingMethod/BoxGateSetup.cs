/*
 * Holds one box gate's settings (an id, an enabled flag, a threshold, and depth and index bounds)
 * and gives them value equality. Equals(object) forwards to the typed Equals. That compares the id
 * and flag exactly and each of the five doubles within a 1e-14 tolerance.
 */
using System.Xml.Serialization;
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod
{
    public class BoxGateSetup : IEquatable<BoxGateSetup>
    {
        public int Id;
        public bool Enabled;
        public double Threshold;
        public double DepthStart;
        public double DepthEnd;
        public double IndexStart;
        public double IndexEnd;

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

            // The && chain stops at the first differing field. The five doubles pass the explicit
            // 1e-14 tolerance rather than the comparison's default.
            return Id == other.Id && Enabled == other.Enabled &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
                   Comparison.AreApproximatelyEqual(DepthStart, other.DepthStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(DepthEnd, other.DepthEnd, 1e-14) &&
                   Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // The as cast gives null for a null argument or an unrelated type, and the typed
            // Equals turns that into false. Instances of derived types still pass the cast.
            return Equals(obj as BoxGateSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
