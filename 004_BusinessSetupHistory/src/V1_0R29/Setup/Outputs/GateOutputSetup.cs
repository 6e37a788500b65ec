/*
 * Holds one gate's settings: ID, enabled flag, configuration, start, range, threshold and soft
 * processing. It has a default and a copy constructor and compares gates field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R29.Setup.Enums;

namespace BusinessSetupHistory.V1_0R29.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID;

        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;
	    public bool SoftProcessed;

		/// <summary>
		/// New gates start enabled in TrueDepth with start 0, range 1000 and threshold 50, while ID
		/// stays 0 and SoftProcessed stays false.
		/// </summary>
		public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0;
            GateRange = 1000;
            Threshold = 50;
        }

        /// <summary>
        /// Takes every field from gateSetup except ID, which stays 0, so gateSetup must be
        /// non-null. A copy therefore equals its source only when the source's ID is 0.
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
            if (null == other)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ID is part of equality, and the three doubles use Comparison.AreApproximatelyEqual's
            // default tolerance.
            return ID == other.ID && GateEnabled == other.GateEnabled && GateConfiguration == other.GateConfiguration && Comparison.AreApproximatelyEqual(GateStart, other.GateStart) && Comparison.AreApproximatelyEqual(GateRange, other.GateRange) && Comparison.AreApproximatelyEqual(Threshold, other.Threshold) && SoftProcessed == other.SoftProcessed;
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
