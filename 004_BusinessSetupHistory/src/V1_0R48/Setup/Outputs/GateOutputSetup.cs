/*
 * Holds one gate's enable flag, configuration, start, range, threshold and soft-processing flag,
 * plus an ID that its owner assigns, and compares gates on all of these.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID;
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart; // microseconds
        public double GateRange; // microseconds
        public double Threshold;
        public bool SoftProcessed;

        /// <summary>
        /// A fresh gate is enabled, uses TrueDepth, starts at 0 with a range of 1000 and has a
        /// threshold of 50; ID stays 0 and SoftProcessed stays false until they are set.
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
        /// Copies every setting except ID, which stays 0; ContextOutputSetup either restores the
        /// source ID or assigns the next one after it builds the copy.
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ID takes part, so two gates with identical settings but IDs 0 and 1 are unequal;
            // start, range and threshold are matched approximately.
            return ID == other.ID &&
                   GateEnabled == other.GateEnabled &&
                   GateConfiguration == other.GateConfiguration &&
                   Comparison.AreApproximatelyEqual(GateStart, other.GateStart) &&
                   Comparison.AreApproximatelyEqual(GateRange, other.GateRange) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold) &&
                   SoftProcessed == other.SoftProcessed;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateOutputSetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
