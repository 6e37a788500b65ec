/*
 * Describes one output gate: its ID, an enabled flag, a configuration type, start, range,
 * threshold and a soft-processing flag. The default constructor fills in fixed starting values,
 * and the copy constructor copies every field except ID. Equals compares all seven fields, the
 * doubles within tolerance.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup.Outputs
{
    public class GateOutputSetup : System.IEquatable<GateOutputSetup>
    {
        public uint ID;
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;
        public bool SoftProcessed;

        public GateOutputSetup()
        {
            // The defaults are enabled, TrueDepth, start 0, range 1000 and threshold 50; ID stays
            // 0 and SoftProcessed stays false.
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0f;
            GateRange = 1000f;
            Threshold = 50;
        }

        /// <summary>
        /// ID is not copied here; ContextOutputSetup sets it after cloning, either to the source's
        /// ID or to a new one.
        /// </summary>
        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            GateEnabled = gateSetup.GateEnabled;
            GateConfiguration = gateSetup.GateConfiguration;
            GateStart = gateSetup.GateStart;
            GateRange = gateSetup.GateRange;
            Threshold = gateSetup.Threshold;
            SoftProcessed = gateSetup.SoftProcessed;
        }

        public bool Equals(GateOutputSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            // Because ID is part of equality, a copy whose ID was not restored compares unequal to
            // its source.
            return ID == other.ID &&
                GateEnabled == other.GateEnabled &&
                GateConfiguration == other.GateConfiguration &&
                GateStart.AreApproximatelyEqual(other.GateStart) &&
                GateRange.AreApproximatelyEqual(other.GateRange) &&
                Threshold.AreApproximatelyEqual(other.Threshold) &&
                SoftProcessed == other.SoftProcessed;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
