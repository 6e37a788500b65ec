/*
 * Holds one gate's enabled flag, configuration, start, range, threshold and SoftProcessed flag,
 * plus an ID that its owner sets. The default constructor gives an enabled TrueDepth gate with
 * start 0, range 1000 and threshold 50; the copy constructor copies every field except the ID.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup.Outputs
{
    using BusinessSetupHistory.V1_0R49.Setup.Enums;
    using System;

    public class GateOutputSetup : IEquatable<GateOutputSetup>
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
            this.GateEnabled = true;
            this.GateConfiguration = GateConfigurationType.TrueDepth;

            this.GateStart = 0.0;
            this.GateRange = 1000;
            // SoftProcessed is not set here, so it keeps its default of false.
            this.Threshold = 50;
        }

        /// <summary>
        /// ID stays 0 here; ContextOutputSetup either restores it from the source or assigns the
        /// next free one in AddCopyOf.
        /// </summary>
        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            this.GateEnabled = gateSetup.GateEnabled;
            this.GateConfiguration = gateSetup.GateConfiguration;
            this.GateStart = gateSetup.GateStart;
            this.GateRange = gateSetup.GateRange;
            this.Threshold = gateSetup.Threshold;
            this.SoftProcessed = gateSetup.SoftProcessed;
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

            const double tolerance = 0.00000000000001;

            // ID is compared first, so a fresh copy with ID 0 differs from a source with ID 5
            // until its ID is set.
            return this.ID == other.ID &&
                   this.GateEnabled == other.GateEnabled &&
                   this.GateConfiguration == other.GateConfiguration &&
                   Comparison.AreApproximatelyEqual(this.GateStart, other.GateStart, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.GateRange, other.GateRange, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Threshold, other.Threshold, tolerance) &&
                   this.SoftProcessed == other.SoftProcessed;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
