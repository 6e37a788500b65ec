/*
 * Describes one gate of an output context: enabled flag, configuration type, start, range,
 * threshold and a soft-processed flag, plus an ID that the owning context assigns. The copy
 * constructor copies everything except ID, leaving it at 0 for the caller to set. Equals compares
 * every field including ID, the doubles within 1e-14.
 */
using BusinessSetupHistory.V1_0R45.Setup.Enums;
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Outputs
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

        /// <summary>
        /// Defaults: enabled, TrueDepth configuration, start 0, range 1000 and threshold 50.
        /// SoftProcessed and ID keep their zero defaults of false and 0.
        /// </summary>
        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0.0;
            GateRange = 1000.0;
            Threshold = 50.0;
        }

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
            // ID is part of equality, so two gates with identical settings but different IDs are
            // not equal.
            return this.ID == other.ID
                   && this.GateEnabled == other.GateEnabled
                   && this.GateConfiguration == other.GateConfiguration
                   && Comparison.AreApproximatelyEqual(this.GateStart, other.GateStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.GateRange, other.GateRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Threshold, other.Threshold, 1e-14)
                   && this.SoftProcessed == other.SoftProcessed;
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
