/*
 * Defines a computation grid by a minimum, step and maximum for the scan, index and depth offsets,
 * all in millimetres, and gives it approximate value equality. Clone returns an independent copy.
 * TotalFocusingMethodContextGroupSetups.Clone uses it so that a cloned group gets its own zone.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup.TotalFocusingMethod
{

    public class TotalFocusingMethodComputationZoneSetup : System.IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        public double ScanOffsetIntervalMin; //mm

        public double ScanOffsetIntervalStep; //mm

        public double ScanoffsetIntervalMax; //mm

        public double IndexOffsetIntervalMin; //mm

        public double IndexOffsetIntervalStep; //mm

        public double IndexOffsetIntervalMax; //mm

        public double DepthOffsetIntervalMin; //mm

        public double DepthOffsetIntervalStep; //mm

        public double DepthOffsetIntervalMax; //mm
        
        /// <summary>
        /// All nine bounds and steps must pass Comparison.AreApproximatelyEqual with its default
        /// tolerance. A single differing step, such as 0.5 against 1.0 on the depth axis, makes the
        /// zones unequal.
        /// </summary>
        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep)
                && Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax)
                && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep)
                && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }

        /// <summary>
        /// The exact type check means a derived zone never equals a base zone, even with the same
        /// values.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies every field, and all nine are doubles, so the copy shares nothing
        /// with the original and can be edited freely.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
